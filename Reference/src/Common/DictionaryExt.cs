/*
 * Extension methods for string-keyed object dictionaries: a read that falls back to a default, and
 * a write that works whether or not the key exists.
 */
using System;
using System.Collections.Generic;
using Reference.Common;

namespace Reference.Common
{
    public static class DictionaryExt
    {
        public static Object GetValue(this Dictionary<string, Object> Dic, string Key, string defVal = "", object chkVal = null)
        {
            if (Dic.ContainsKey(Key))
            {
                // The comparison goes through dynamic, so runtime operator rules apply. With
                // chkVal left null, a key holding null also gives defVal. Example: if Dic["a"] is
                // 0, GetValue("a", "x", 0) returns "x".
                if ((dynamic)Dic[Key] == (dynamic)chkVal)
                {
                    return defVal;
                }
                else
                {
                    return Dic[Key];
                }
            }
            else
            {
                return defVal;
            }
        }

        /// <summary>
        /// Overwrites an existing key or adds a new one, so a repeated key never throws. Stored
        /// values are always strings, empty by default.
        /// </summary>
        public static void SetValue(this Dictionary<string, Object> Dic, string Key, string Val = "")
        {
            if (Dic.ContainsKey(Key))
            {
                Dic[Key] = Val;
            }
            else
            {
                Dic.Add(Key, Val);
            }
        }
    }
}
