/*
 * Fixes the exact behavior of the shared helpers that requests and results pass through. This
 * covers request and result envelopes, reading and setting JSON values, table, hash and XML
 * conversion, time spans, dictionary defaults, typed result getters, assembly keys and RunHelper
 * copies. The assertions pin down trimming, defaults, key order and type handling as exact
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Reference.Common;
using Reference.Implement;
using Xunit;

namespace Tests
{
    public class HelperTests
    {
        [Fact]
        public void JsonEnvelopesCarryPayloadsAndResults()
        {
            // The user name comes back trimmed, and an object payload is serialized to compact
            // JSON.
            RequestHelper Req = JsonHelper.GetRequest(JsonHelper.CreateRequest("I", " u ", "p", "O", new { A = 1 }));
            Assert.Equal(new[] { "I", "u", "p", "O", "{\"A\":1}" }, new[] { Req.InterfaceId, Req.LogUser, Req.LogPwd, Req.OrgCode, Req.JsonStr });
            // A payload that is already a string is stored as given, not serialized again into a
            // quoted string. Leaving the payload out gives an empty JsonStr.
            Assert.Equal("{\"B\":2}", JsonHelper.GetRequest(JsonHelper.CreateRequest("I", "", "", "", "{\"B\":2}")).JsonStr);
            Assert.Equal("", JsonHelper.GetRequest(JsonHelper.CreateRequest("I", "", "", "")).JsonStr);

            // A null payload reads back as the text null. The error's trailing line break is
            // dropped but its quotes survive, and the fourth argument becomes AlterMsg.
            ResultHelper Res = JsonHelper.GetResult(JsonHelper.CreateResult(null, false, "say \"no\"\r\n", "m"));
            Assert.False(Res.IsSucc);
            Assert.Equal("null", Res.JsonStr);
            Assert.Equal("say \"no\"", Res.ErrMsg);
            Assert.Equal("m", Res.AlterMsg);
            Assert.Equal("{\"C\":3}", JsonHelper.GetResult(JsonHelper.CreateResult(new { C = 3 })).JsonStr);
            // An answer without IsSucc counts as failed.
            ResultHelper NoSucc = JsonHelper.GetResult("{\"ErrMsg\":\"e\"}");
            Assert.False(NoSucc.IsSucc);
            Assert.Equal("e", NoSucc.ErrMsg);
        }

        [Fact]
        public void JsonValuesAreReadSetSplitAndCollected()
        {
            // Values are trimmed, and so is the default returned for a missing key.
            Assert.Equal("x", JsonHelper.GetJsonStrVal("{\"a\":\" x \"}", "a"));
            Assert.Equal("d", JsonHelper.GetJsonStrVal("{\"a\":1}", "b", " d "));

            // An empty source starts a new object. An existing key keeps its place and takes the
            // new value, and a new key goes after it.
            Assert.Equal("{\"k\":\"v\"}", JsonHelper.SetJsonStrVal("", "k", "v"));
            Assert.Equal("{\"k\":\"v\",\"n\":\"w\"}", JsonHelper.SetJsonStrVal(JsonHelper.SetJsonStrVal("{\"k\":1}", "k", "v"), "n", "w"));
            // A source that is JSON null gives an empty object without the pair.
            Assert.Equal("{}", JsonHelper.SetJsonStrVal("null", "k", "v"));

            // Array items come back as strings, numbers included.
            Assert.Equal(new List<string> { "1", "a" }, JsonHelper.GetJsonStrArray("[1,\"a\"]"));
            // Empty pieces are dropped, and the separator is a comma unless one is given.
            Assert.Equal(new List<string> { "a", "b" }, JsonHelper.Split("a,,b,"));
            Assert.Equal(new List<string> { "a", "b" }, JsonHelper.Split("a;b", ";"));

            // Arguments pair up as key then value. A repeated key keeps its last value and a
            // trailing key without a value is left out, so a holds 2 and b is absent.
            Dictionary<string, dynamic> Dic = JsonHelper.MakeDic("a", 1, "a", 2, "b");
            Assert.Equal("{\"a\":2}", JsonHelper.Serialize(Dic));
            // Given a dictionary first, MakeDic adds to that same instance and returns it.
            Assert.Same(Dic, JsonHelper.MakeDic(Dic, "c", 3));
            Assert.Equal("{\"a\":2,\"c\":3}", JsonHelper.Serialize(Dic));
        }

        [Fact]
        public void JsonHelperConvertsTablesHashesXmlAndSwitches()
        {
            DataTable Dt = new DataTable();
            Dt.Columns.Add("A", typeof(int));
            Dt.Columns.Add("B", typeof(string));
            Dt.Rows.Add(1, "x");
            Dt.Rows.Add(2, "y");
            // Every cell becomes a string, the int column included.
            Assert.Equal("[{\"A\":\"1\",\"B\":\"x\"},{\"A\":\"2\",\"B\":\"y\"}]", JsonHelper.DataTableToList(Dt));

            // MakeMD5 returns the MD5 digest as 32 uppercase hex digits with no separators.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", JsonHelper.MakeMD5("abc"));

            XmlDocument Xml = new XmlDocument();
            Xml.LoadXml("<r><a>1</a></r>");
            // A missing node reads as an empty string. Setting a value updates an existing node or
            // appends a new child under the root.
            Assert.Equal("1", JsonHelper.GetXmlValue(Xml, "a"));
            Assert.Equal("", JsonHelper.GetXmlValue(Xml, "b"));
            JsonHelper.SetXmlValue(Xml, "2", "a");
            JsonHelper.SetXmlValue(Xml, "3", "b");
            Assert.Equal("<r><a>2</a><b>3</b></r>", Xml.OuterXml);

            // Both compared values are trimmed first, so " a" and "a " match. With the flag true,
            // the trimmed replacement comes back.
            Assert.Equal("r", JsonHelper.Complare(" s", " a", "a ", true, " r "));
            // With the flag false, or when the values differ, the source comes back untouched,
            // leading space included.
            Assert.Equal(" s", JsonHelper.Complare(" s", "a", "a", false, "r"));
            Assert.Equal(" s", JsonHelper.Complare(" s", "a", "b", true, "r"));
        }

        [Fact]
        public void HelperSpansDropWholeDaysButGetTimeSpanKeepsThem()
        {
            DateTime Now = DateTime.Now;
            // Formats a moment before Now to whole seconds and drops the fraction, so results can
            // run a second or two above the exact span.
            Func<TimeSpan, string> Ago = Span => (Now - Span).ToString("yyyy-MM-dd HH:mm:ss");
            // One day and two hours ago gives 7200 seconds, because whole days drop out of
            // SecondNow, MinuteNow and HourNow.
            Assert.InRange(Helper.SecondNow(Ago(new TimeSpan(1, 2, 0, 0))), 7200, 7202);
            Assert.InRange(Helper.MinuteNow(Ago(new TimeSpan(1, 2, 5, 0))), 125, 126);
            Assert.Equal(2, Helper.HourNow(Ago(new TimeSpan(1, 2, 30, 0))));
            // GetTimeSpan keeps the day: one day and one minute is 86460 seconds, returned as a
            // string.
            Assert.InRange(int.Parse(Helper.GetTimeSpan(Ago(new TimeSpan(1, 0, 1, 0)))), 86460, 86462);
            // Without an argument SecondNow stays within one day's seconds, and a moment in the
            // future gives a negative count.
            Assert.InRange(Helper.SecondNow(), 0, 86399);
            Assert.True(Helper.SecondNow(Ago(new TimeSpan(0, -2, 0, 0))) < 0);
        }

        [Fact]
        public void DictionaryExtTreatsTheCheckValueAsMissing()
        {
            Dictionary<string, object> Dic = new Dictionary<string, object> { { "a", null }, { "b", "x" } };
            // A null value reads as an empty string, and a missing key gives the default.
            Assert.Equal("", Dic.GetValue("a"));
            Assert.Equal("x", Dic.GetValue("b"));
            Assert.Equal("d", Dic.GetValue("z", "d"));
            // A stored value equal to the check value x counts as missing, so the default comes
            // back.
            Assert.Equal("d", Dic.GetValue("b", "d", "x"));
            Dic.SetValue("b", "y");
            // Without a value, SetValue stores an empty string.
            Dic.SetValue("c");
            Assert.Equal("y", Dic["b"]);
            Assert.Equal("", Dic["c"]);
        }

        [Fact]
        public void ResultGettersGiveTheDefaultForAWrongType()
        {
            // Getters return a value only when it already has the requested type, otherwise that
            // type's default. So "s" read as int is 0, and the string "2" is not parsed into 2.
            Result R = new Result(true, "s", 5, null, "2");
            Assert.Equal("s", R.GetResultInfo<string>());
            Assert.Equal(0, R.GetResultInfo<int>());
            Assert.Null(R.GetExtInfo1<string>());
            Assert.Equal(5, R.GetExtInfo1<int>());
            Assert.Null(R.GetExtInfo2<string>());
            Assert.Equal(0, R.GetExtInfo3<int>());
        }

        [Fact]
        public void AssemblyKeysRoundTripAndRunHelperCopiesAllButTheRequest()
        {
            // A key has the form Path\FileName;Space.Class, and the constructor that takes a key
            // splits it back into the same four parts.
            AssemblyHelper Asm = new AssemblyHelper(new AssemblyHelper("Modules", "A.dll", "Demo.Core", "Svc").GetDllKey());
            Assert.Equal("Modules\\A.dll;Demo.Core.Svc", Asm.GetDllKey());
            Assert.Equal(new[] { "Modules", "A.dll", "Demo.Core", "Svc" }, new[] { Asm.Path, Asm.FileName, Asm.Space, Asm.Class });

            // Copy keeps the interface, method, flags and descriptions but resets JsonStr to empty
            // and CrossDic to null, so one call's request data does not carry into the copy.
            // GetAppClass joins the seventh and eighth arguments with a dot.
            RunHelper Rh = new RunHelper("I", "P", "M", "J", new CrossHelper(), "F", "S", "C", EnAttr.NotCheckOrg, EnLog.NotLog) { IsFix = "3", RunDesc = "D", TestValue = "T" };
            RunHelper Copy = Rh.Copy();
            Assert.Equal(new[] { "I", "M", "", "3", "T", "D", "S.C" }, new[] { Copy.InterfaceId, Copy.MethodName, Copy.JsonStr, Copy.IsFix, Copy.TestValue, Copy.RunDesc, Copy.GetAppClass() });
            Assert.Equal(EnAttr.NotCheckOrg, Copy.eAttr);
            Assert.Equal(EnLog.NotLog, Copy.eLog);
            Assert.Null(Copy.CrossDic);
        }
    }
}
