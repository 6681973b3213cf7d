/*
 * Formats a DateTime as whole Unix seconds in text; a time of Local or Unspecified kind is read as
 * local time.
 */
using System;

namespace Utils.TimeUtils
{
    public static class TimeHelper
    {
        /// <summary>
        /// Unix 秒数（整数的字符串），与存档里的 "UT" 同一种写法。
        /// </summary>
        public static string ConvertDateTime(DateTime time)
        {
            return ((int)new DateTimeOffset(time).ToUnixTimeSeconds()).ToString();
        }
    }
}
