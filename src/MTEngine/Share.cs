/*
 * Splits a string at the first occurrence of a separator character and returns either the part
 * before it or the part after it. The language lookups chain these on entries such as "5|de=...",
 * where splitting on '|' and then '=' yields "5" and "de".
 */
using System;

namespace MTEngine
{
    /// <summary>
    /// 公用静态方法
    /// </summary>
    public class Share
    {
        /// <summary>
        /// 根据左右分界符分离得到前部分
        /// </summary>
        /// <param name="value"></param>
        /// <param name="split"></param>
        /// <returns></returns>
        public static string Get1String(string value, char split)
        {
            string result = value;
            if (value == null)
            {
                return "";
            }
            if (value.Length < 1)
            {
                return "";
            }
            // Null, empty or a missing separator all give "" rather than the whole value; for
            // example "en" split on '|' gives "".
            int index = value.IndexOf(split);
            if (index < 0)
            {
                return "";
            }
            result = value.Substring(0, index);
            return result;
        }
        /// <summary>
        /// 根据左右分界符分离得到后部分
        /// </summary>
        /// <param name="value"></param>
        /// <param name="split"></param>
        /// <returns></returns>
        public static string Get2String(string value, char split)
        {
            string result = value;
            if (value == null)
            {
                return "";
            }
            if (value.Length < 1)
            {
                return "";
            }
            int index = value.IndexOf(split);
            if (index < 0)
            {
                return "";
            }
            // Everything after the first separator: "a|b|c" gives "b|c", and a trailing separator
            // gives "".
            result = value.Substring(index + 1);
            return result;
        }
    }
}
