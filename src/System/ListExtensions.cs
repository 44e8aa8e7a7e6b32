using System;
using System.Collections.Generic;
using System.Linq;

namespace System
{
    public static class ListExtensions
    {
        /// <summary>
        /// 验证是否为null or no elements
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool HasValues<T>(this IEnumerable<T> source)
        {
            // Count() enumerates the whole sequence, and a lazy sequence is evaluated here.
            return source != null && source.Count() > 0;
        }
    }
}
