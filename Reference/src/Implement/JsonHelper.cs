/*
 * Wraps Newtonsoft.Json to build and read a JSON envelope. CreateRequest packs an interface id,
 * login user, password, org code and a payload into one object, and GetRequest reads those keys
 * back into a RequestHelper; CreateResult and GetResult do the same for a success flag, two
 * messages and a payload, using ResultHelper. The payload is stored as a JSON string inside the
 * envelope, so a payload object is serialized twice and read back as text. Other static helpers
 * read or set one top-level key, build dictionaries from alternating key/value arguments, turn a
 * DataTable into a JSON array, hash text with MD5 and read or write XML tag text. The class has no
 * fields, so its calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Dynamic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#pragma warning disable IDE1006 // 命名样式

namespace Reference.Implement
{
    public static class JsonHelper
    {
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="Obj"></param>
        /// <returns></returns>
        public static string Serialize(dynamic Obj)
        {
            // Uses Newtonsoft's default settings, so the output is compact, unindented JSON.
            return JsonConvert.SerializeObject(Obj);
        }
        /// <summary>
        /// JSON转目标类型对象
        /// </summary>
        /// <typeparam name="T">目标类型</typeparam>
        /// <param name="JsonStr">json格式文本</param>
        /// <returns>返回目标类型对象</returns>
        public static T DeserializeObject<T>(string JsonStr)
        {
            return JsonConvert.DeserializeObject<T>(JsonStr);
        }
        #region 请求结果处理(不改变输入)

        /// <summary>
        /// 请求处理
        /// </summary>
        /// <param name="InterfaceId"></param>
        /// <param name="LogUser"></param>
        /// <param name="LogPwd"></param>
        /// <param name="OrgCode"></param>
        /// <param name="RequestJson"></param>
        /// <returns></returns>
        public static string CreateRequest(string InterfaceId, string LogUser, string LogPwd, string OrgCode, dynamic RequestJson = null)
        {
            string RequestStr = "";
            // A non-string payload is serialized to JSON text, a string is taken as already being
            // JSON, and null becomes "". Example: new { A = 1 } is stored as the text {"A":1} in
            // JsonStr.
            if (RequestJson != null && !(RequestJson is string))
                RequestStr = JsonHelper.Serialize(RequestJson);
            else
                RequestStr = System.Convert.ToString(RequestJson ?? "");

            // The anonymous property names become the JSON keys that GetRequest looks up, so
            // renaming one side breaks the round trip.
            return Serialize(new
            {
                InterfaceId,
                LogUser,
                LogPwd,
                OrgCode,
                JsonStr = RequestStr
            });
        }
        /// <summary>
        /// 结果处理
        /// </summary>
        /// <param name="ResultJson"></param>
        /// <param name="IsSucc">是否成功</param>
        /// <param name="ErrMsg">错误信息</param>
        /// <param name="AlterMsg">提示信息</param>
        /// <returns></returns>
        public static string CreateResult(dynamic ResultJson = null, bool IsSucc = true, string ErrMsg = "", string AlterMsg = "")
        {
            string ResultStr = "";
            // Null is not excluded here as it is in CreateRequest: null is not a string, so it
            // goes through Serialize and the payload becomes the text "null", not "".
            if (!(ResultJson is string))
                ResultStr = JsonHelper.Serialize(ResultJson);
            else
                ResultStr = System.Convert.ToString(ResultJson ?? "");

            // CR, LF and tab are removed, not replaced, so "a\r\nb" becomes "ab". ErrMsg and
            // AlterMsg must be non-null because Replace is called on them.
            return Serialize(new
            {
                IsSucc,
                JsonStr = ResultStr,
                ErrMsg = ErrMsg.Replace("\r", "").Replace("\n", "").Replace("\t", ""),
                AlterMsg = AlterMsg.Replace("\r", "").Replace("\n", "").Replace("\t", "")
            });
        }
        /// <summary>
        /// 替换\r\n\t，仅为方便查看格式化串。
        /// 由于序列化对象都已进行替换，所以本值通常情况下不需要进行替换操作。
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string ReplaceTRN(string str)
        {
            // Strips the same three characters as the envelope builders; str must be non-null.
            return str.Replace("\r", "").Replace("\n", "").Replace("\t", "");
        }
        #endregion

        /// <summary>
        /// Parses a CreateRequest envelope into a RequestHelper and is the parsing step behind
        /// GetRequestContent.
        /// </summary>
        public static RequestHelper GetRequest(string JsonStr)
        {
            // This strips the three characters from the whole text before parsing, so it also
            // removes them from inside string values, including the payload.
            JsonStr = JsonStr.Replace("\r", "").Replace("\n", "").Replace("\t", "");
            JObject JObj = JsonHelper.DeserializeObject<JObject>(JsonStr);

            string InterfaceId = "";
            string LogUser = "";
            string LogPwd = "";
            string OrgCode = "";
            string JStr = "";
            // If parsing yields null, every field stays "" and an empty RequestHelper is returned.
            if (JObj != null)
            {
                // Property is checked before GetValue, so a missing key gives "" rather than a
                // null dereference. A string token's ToString returns the raw text without quotes.
                InterfaceId = JObj.Property("InterfaceId") == null ? "" : JObj.GetValue("InterfaceId").ToString();
                LogUser = JObj.Property("LogUser") == null ? "" : JObj.GetValue("LogUser").ToString();
                LogPwd = JObj.Property("LogPwd") == null ? "" : JObj.GetValue("LogPwd").ToString();
                OrgCode = JObj.Property("OrgCode") == null ? "" : JObj.GetValue("OrgCode").ToString();
                JStr = JObj.Property("JsonStr") == null ? "" : JObj.GetValue("JsonStr").ToString();
            }
            // The constructor arguments follow the envelope order: id, user, password, org code,
            // payload.
            return new RequestHelper(InterfaceId, LogUser, LogPwd, OrgCode, JStr);
        }

        /// <summary>
        /// 获取Request-Json中内容
        /// </summary>
        /// <param name="JsonStr"></param>
        /// <param name="IsJObject"></param>
        /// <returns></returns>
        public static string GetRequestContent(string JsonStr, bool IsJObject = false)
        {
            // Only the payload text that CreateRequest stored under JsonStr is returned. The other
            // envelope fields are dropped.
            RequestHelper rhp = GetRequest(JsonStr);
            return rhp.JsonStr;
        }

        /// <summary>
        /// 获取返回结构
        /// </summary>
        /// <param name="JsonStr"></param>
        /// <returns></returns>
        public static ResultHelper GetResult(string JsonStr)
        {
            // The same whole-text stripping as in GetRequest applies here.
            JsonStr = JsonStr.Replace("\r", "").Replace("\n", "").Replace("\t", "");
            JObject JObj = JsonHelper.DeserializeObject<JObject>(JsonStr);
            bool IsSucc = false;
            string ErrMsg = "";
            string AlterMsg = "";
            string JStr = "";
            if (JObj != null)
            {
                // A missing IsSucc key reads as false, so an envelope without a flag counts as a
                // failure.
                IsSucc = JObj.Property("IsSucc") == null ? false : (bool)JObj.GetValue("IsSucc");
                ErrMsg = JObj.Property("ErrMsg") == null ? "" : JObj.GetValue("ErrMsg").ToString();
                AlterMsg = JObj.Property("AlterMsg") == null ? "" : JObj.GetValue("AlterMsg").ToString();
                JStr = JObj.Property("JsonStr") == null ? "" : JObj.GetValue("JsonStr").ToString();
            }
            // The argument order here (flag, ErrMsg, AlterMsg, payload) differs from the key order
            // CreateResult writes.
            return new ResultHelper(IsSucc, ErrMsg, AlterMsg, JStr);
        }

        /// <summary>
        /// 获取Result-Json中内容
        /// </summary>
        /// <param name="JsonStr"></param>
        /// <returns></returns>
        public static string GetResultContent(string JsonStr)
        {
            // Returns only the payload text, "null" when CreateResult was given no payload.
            ResultHelper rrp = GetResult(JsonStr);
            return rrp.JsonStr;
        }

        #region 获取JSON值
        /// <summary>
        /// 获取JSON键值
        /// </summary>
        /// <param name="JsonStr"></param>
        /// <param name="Key"></param>
        /// <param name="DefVal"></param>
        /// <returns></returns>
        public static string GetJsonStrVal(string JsonStr, string Key, string DefVal = "")
        {
            // Unlike GetRequest, nothing is stripped here. The found value is trimmed and so is
            // the default. Example: {"A":" x "} with key A gives "x", and key B with DefVal " d"
            // gives "d".
            JObject JObj = JsonHelper.DeserializeObject<JObject>(JsonStr);
            if (JObj != null && JObj.Property(Key) != null)
                return JObj.GetValue(Key).ToString().Trim();
            else
                return DefVal.Trim();
        }

        /// <summary>
        /// 设置JSON键值
        /// </summary>
        /// <param name="JsonStr"></param>
        /// <param name="Key"></param>
        /// <param name="Val"></param>
        /// <returns></returns>
        public static string SetJsonStrVal(string JsonStr, string Key, string Val)
        {
            // Empty input yields a new object holding only Key. Example: ("", "A", "1") gives
            // {"A":"1"}.
            if (JsonStr != "")
            {
                JObject Jobj = JsonHelper.DeserializeObject<JObject>(JsonStr);
                // When parsing yields null, the result is "{}" and Key is not written.
                if (Jobj != null)
                {
                    // An existing key is overwritten in place, otherwise it is appended. Val is
                    // always stored as a JSON string.
                    if (Jobj.Property(Key) != null)
                        Jobj[Key] = Val;
                    else
                        Jobj.Add(Key, Val);
                    return JsonHelper.Serialize(Jobj);
                }
                else
                    return Serialize(JsonHelper.MakeDic());
            }
            else
            {
                // Builds the one-pair dictionary through MakeDic, so a key/value pair is
                // serialized the same way as in the other branches.
                Dictionary<string, dynamic> Dic = JsonHelper.MakeDic(Key, Val);
                return JsonHelper.Serialize(Dic);
            }

        }

        /// <summary>
        /// 获取JSON数组行（返回一个LIST，仅字符串）
        /// </summary>
        /// <param name="JsonStr"></param>
        /// <returns>返回Key串</returns>
        public static List<string> GetJsonStrArray(string JsonStr)
        {
            List<string> KeyList = new List<string>();
            // The top-level text must be an array. String elements come out without quotes and
            // objects as JSON text, and a null parse gives an empty list.
            JArray Jarr = JsonHelper.DeserializeObject<JArray>(JsonStr);
            for (int Lie = 0; Jarr != null && Lie < Jarr.Count; Lie++)
                KeyList.Add(Jarr[Lie].ToString());
            return KeyList;
        }
        #endregion

        /// <summary>
        /// 组装字典
        /// </summary>
        /// <param name="prms">一个对象对应两个值，Key和Value。</param>
        /// <returns>返回字典对象</returns>
        public static Dictionary<string, dynamic> MakeDic(params dynamic[] prms)
        {
            // Even positions are keys and odd positions are values. A repeated key keeps the last
            // value and a trailing key with no value is ignored. Example: ("A",1,"B",2,"A",3)
            // gives {A:3, B:2}.
            Dictionary<string, dynamic> Dic = new Dictionary<string, dynamic>();
            string MKey = "";
            for (int Idx = 0; Idx < prms.Length; ++Idx)
            {
                if (Idx % 2 == 0)
                    MKey = Convert.ToString(prms[Idx]);
                else
                {
                    if (Dic.Keys.Contains(MKey))
                        Dic[MKey] = prms[Idx];
                    else
                        Dic.Add(MKey, prms[Idx]);
                    // Resetting the key after each pair makes a value without its own preceding
                    // key fall under "".
                    MKey = "";
                }
            }
            return Dic;
        }
        /// <summary>
        /// 组装字典
        /// </summary>
        /// <param name="Dic">目标字典</param>
        /// <param name="prms">一个对象对应两个值，Key和Value。</param>
        /// <returns>返回字典对象</returns>
        public static Dictionary<string, dynamic> MakeDic(Dictionary<string,dynamic> Dic , params dynamic[] prms)
        {
            // Same pairing rules as the other overload, but it adds to and returns the dictionary
            // passed in, so the caller's dictionary is changed.
            string MKey = "";
            for (int Idx = 0; Idx < prms.Length; ++Idx)
            {
                if (Idx % 2 == 0)
                    MKey = Convert.ToString(prms[Idx]);
                else
                {
                    if (Dic.Keys.Contains(MKey))
                        Dic[MKey] = prms[Idx];
                    else
                        Dic.Add(MKey, prms[Idx]);
                    MKey = "";
                }
            }
            return Dic;
        }

        /// <summary>
        /// The separator is matched as a whole string and empty pieces are dropped, so "a,,b,"
        /// gives ["a","b"].
        /// </summary>
        public static List<string> Split(string Str, string SplStr = ",")
        {
            return Str.Split(new string[] { SplStr }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }





        // DataTable多行转JsonList
        // 样例1、 string jsonList = JsonHelper.DataTableToList(dt);
        // 样例2、 List<Dictionary<string, dynamic>> jsonList = JsonConvert.DeserializeObject<List<Dictionary<string, dynamic>>>(JsonHelper.DataTableToList(dt));
        public static string DataTableToList(DataTable dt)
        {
            // Each row becomes an ExpandoObject keyed by column name, and every cell goes through
            // ToString. Numbers are therefore emitted as JSON strings and DBNull cells as "".
            List<dynamic> JsonList = new List<dynamic>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dynamic jsonObj = new ExpandoObject();
                foreach (DataColumn dc in dt.Columns)
                {
                    ((ICollection<KeyValuePair<string, dynamic>>)jsonObj).Add(new KeyValuePair<string, dynamic>(dc.ColumnName, dt.Rows[i][dc.ColumnName].ToString()));
                }
                JsonList.Add(jsonObj);
            }
            //序列化
            string jsonString = JsonConvert.SerializeObject(JsonList);
            // A table with no rows gives "[]".
            return jsonString;
        }

        /// <summary>
        /// 通过MD5加密
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string MakeMD5(string str)
        {
            // The hash covers the UTF-8 bytes of str. Its 16 bytes become 32 hex characters.
            MD5 md5 = MD5.Create();
            byte[] md5Buf = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            md5.Dispose();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < md5Buf.Length; i++)
            {
                sb.Append(md5Buf[i].ToString("x2"));
            }
            // The "x2" format writes lowercase hex, which ToUpper then converts to uppercase.
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// 设置Xml TAG的内容值，当不存在TAG时自动生成
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="value"></param>
        /// <param name="tag"></param>
        public static void SetXmlValue(XmlDocument xml, string value, string tag)
        {
            // GetElementsByTagName searches the whole document by name, and only the first match
            // is updated.
            var xmlDoc = xml.GetElementsByTagName(tag);
            if (xmlDoc.Count == 0)
            {
                // When the tag is absent, a new element with no namespace is appended under the
                // root element, so the document must already have a DocumentElement.
                XmlElement node = xml.CreateElement("", tag, "");
                XmlNode tmpXN = xml.CreateTextNode(value);
                tmpXN.InnerText = value;
                node.AppendChild(tmpXN);
                xml.DocumentElement.AppendChild(node);
            }
            else
                xmlDoc[0].InnerText = value;
        }

        /// <summary>
        /// 读取XML TAG的内容值
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static string GetXmlValue(XmlDocument xml, string tag)
        {
            // An absent tag and an empty tag both return "", so callers cannot tell them apart.
            var xmlDoc = xml.GetElementsByTagName(tag);
            if (xmlDoc.Count == 0)
                return "";
            else
                return xmlDoc[0].InnerText;
        }

        /// <summary>
        /// 判断字符串是否在其他字符串间转换
        /// </summary>
        /// <param name="SwitchStr"></param>
        /// <param name="ComStr"></param>
        /// <param name="ValStr"></param>
        /// <param name="CondFlag"></param>
        /// <param name="RtnStr"></param>
        /// <returns></returns>
        public static string Complare(string SwitchStr, string ComStr, string ValStr, bool CondFlag, string RtnStr)
        {
            // Returns the trimmed RtnStr only when CondFlag is true and the trimmed ComStr and
            // ValStr match by case-sensitive ordinal comparison. Otherwise SwitchStr comes back
            // untrimmed. Example: (" old", " a", "a ", true, " new ") gives "new", and the same
            // call with false gives " old".
            if (CondFlag)
            {
                if (ComStr.Trim() == ValStr.Trim()) return RtnStr.Trim();
            }
            return SwitchStr;
        }
    }
}
