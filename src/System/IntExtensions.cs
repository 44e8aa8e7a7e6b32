/*
 * Looks up enum members by numeric value, comparing the number's decimal text with each member's
 * "D" format; a type argument that is not an enum yields false or the default.
 */
using System;

namespace System
{
    public static class IntExtensions
    {
        /// <summary>
        /// 特定值是否在枚举中 枚举值比较
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool InEnumByValue<T>(this int source)
        {
            if (typeof(T).BaseType != typeof(Enum))
                return false;

            var arr = Enum.GetValues(typeof(T));
            foreach (Enum item in arr)
            {
                // With enum { A = 1, B = 2 }, source 2 gives "2" == "2" and matches B, while 3
                // matches nothing.
                if (item.ToString("D") == source.ToString())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 获取特定值的枚举项  未找到返回指定值 按枚举值查找
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T GetEnumByValue<T>(this int source, T defaultValue)
        {
            if (!InEnumByValue<T>(source))
                return defaultValue;

            var arr = Enum.GetValues(typeof(T));
            foreach (Enum item in arr)
            {
                // The matched member's name is parsed back into the typed value T.
                if (item.ToString("D") == source.ToString())
                    return (T)Enum.Parse(typeof(T), item.ToString());
            }
            return defaultValue;
        }
    }
}
