/*
 * String helpers for the Base namespace.
 */
using System;

namespace Base
{
    public static class StringUtility
    {
        /// <summary>string.Format；格式串与参数不符时返回原格式串而不抛异常。</summary>
        public static string SafeFormat(string format, params object[] args)
        {
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                // A null format makes string.Format throw ArgumentNullException, which this catch
                // does not handle.
                return format;
            }
        }
    }
}
