/*
 * String helpers for null and blank checks, formatting, regex tests, UTF-8 bytes and enum lookups
 * by name or by numeric text. As extension methods they can be called on a null string, and each
 * returns a result for a null source instead of throwing.
 */
using System;
using System.Text.RegularExpressions;

namespace System
{
    /// <summary>
    /// String扩展
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// 是否为空
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string source)
        {
            return String.IsNullOrWhiteSpace(source);
        }

        /// <summary>
        /// 是否为空
        /// </summary>
        public static bool IsNullOrEmpty(this string source)
        {
            return String.IsNullOrEmpty(source);
        }

        /// <summary>
        /// 是否为空
        /// </summary>
        public static bool IsNull(this string source)
        {
            return source == null;
        }

        public static string FormatWith(this string source, params object[] args)
        {
            // A null or blank format string comes back unchanged without formatting, so "  " stays
            // "  " and null stays null.
            if (source.IsNullOrWhiteSpace()) return source;
            return String.Format(source, args);
        }

        public static bool IsMatch(this string source, string pattern)
        {
            // A null source is simply not a match; the pattern goes to Regex.IsMatch unchanged.
            if (source == null) return false;

            return System.Text.RegularExpressions.Regex.IsMatch(source, pattern);
        }

        public static byte[] ToBytes(this string source)
        {
            byte[] buffer = null;
            // null gives null rather than an empty array, while "" gives a zero-length array.
            if (!IsNull(source))
                buffer = System.Text.Encoding.UTF8.GetBytes(source);
            return buffer;
        }

        /// <summary>
        /// 特定字符串是否在枚举中,按名比较
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool InEnumByName<T>(this string source)
        {
            if (source.IsNullOrWhiteSpace() || typeof(T).BaseType != typeof(Enum))
                return false;

            var arr = Enum.GetNames(typeof(T));
            foreach (var item in arr)
            {
                // Names are compared trimmed and case-insensitively, so " red " matches a member
                // named Red.
                if (item.ToLowerInvariant() == source.Trim().ToLowerInvariant())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 特定字符串是否在枚举中,按枚举值比较
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool InEnumByValue<T>(this string source)
        {
            if (source.IsNullOrWhiteSpace() || typeof(T).BaseType != typeof(Enum))
                return false;

            var arr = Enum.GetValues(typeof(T));
            foreach (Enum item in arr)
            {
                // The text is trimmed but must otherwise equal the decimal form exactly, so "2"
                // matches a member with value 2 while "02" or "+2" do not.
                if (item.ToString("D") == source.Trim())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 获取字符串在枚举中的对应项  未找到返回指定值 按名查找
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T GetEnumByName<T>(this string source, T defaultValue)
        {
            // The InEnumByName check is repeated and the search runs again with the same rule;
            // Enum.Parse then gets the member's exact declared name, so the casing of source does
            // not matter.
            if (!InEnumByName<T>(source))
                return defaultValue;

            var arr = Enum.GetNames(typeof(T));
            foreach (var item in arr)
            {
                if (item.ToLowerInvariant() == source.Trim().ToLowerInvariant())
                    return (T)Enum.Parse(typeof(T), item);
            }
            return defaultValue;
        }

        /// <summary>
        /// 获取字符串在枚举中的对应项  未找到返回指定值 按枚举值查找
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T GetEnumByValue<T>(this string source, T defaultValue)
        {
            // Same rule as InEnumByValue; a non-matching or blank string yields defaultValue.
            if (!InEnumByValue<T>(source))
                return defaultValue;

            // Parsing the matched member's name turns it back into T, so " 2 " with B = 2 returns
            // B.
            var arr = Enum.GetValues(typeof(T));
            foreach (Enum item in arr)
            {
                if (item.ToString("D") == source.Trim())
                    return (T)Enum.Parse(typeof(T), item.ToString());
            }
            return defaultValue;
        }
    }
}
