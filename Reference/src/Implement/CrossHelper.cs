using System;
using System.Collections.Generic;
using System.Linq;

namespace Reference.Implement
{
    /// <summary>
    /// 跨域帮助类
    /// </summary>
    [Serializable]
    public class CrossHelper
    {
        /// <summary>
        /// 透传 数据字典
        /// 宿主类--数据字典
        /// 是否透传:"Fast"
        /// 是否本地:"Local"
        /// </summary>
        public Dictionary<string, object> CrossDic = 
            new Dictionary<string, object>();

        /// <summary>
        /// 从 本类中的数据字典中获取对应的值
        /// </summary>
        public dynamic GetValue(string Key,object DefVal=null)
        {
            // A missing key returns DefVal, and the result is dynamic. The Base classes compare it
            // with "Fast", so a non-string value under "Source" fails that match.
            if (CrossDic.Keys.Contains(Key)){
                return CrossDic[Key];
            }else{
                return DefVal;
            }
        }

        /// <summary>
        /// 设置 本类中的数据字典
        /// </summary>
        public void SetValue(string Key, dynamic SetVal)
        {
            // There is a single "Source" key, so AddLocal and AddFast overwrite each other and the
            // later call wins.
            if(CrossDic.Keys.Contains(Key))
                CrossDic[Key] = SetVal;
            else
                CrossDic.Add(Key, SetVal);
        }

        /// <summary>
        /// 净化 本类中的数据字典中的键
        /// </summary>
        public void ClearValue(string Key)
        {
            // Removing an absent key does nothing.
            if (CrossDic.Keys.Contains(Key))
                CrossDic.Remove(Key);
        }

        /// <summary>
        /// 设置为 本地模式
        /// </summary>
        public void AddLocal()
        {
            SetValue("Source", "Local");
        }

        /// <summary>
        /// 设置为 透传模式
        /// </summary>
        public void AddFast()
        {
            SetValue("Source", "Fast");
        }

    }
}
