/*
 * Random helpers for booleans and dates.
 */
using System;

namespace System
{
    public static class RandomExtensions
    {
        /// <summary>
        /// 返回随机bool
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool NextBool(this Random source)
        {
            // NextDouble lies in [0, 1), so a draw of exactly 0.5 counts as false.
            return (source.NextDouble() > 0.5);
        }

        /// <summary>
        /// 返回随机日期
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static DateTime NextDateTime(this Random source, DateTime minValue, DateTime maxValue)
        {
            // The date is a linear blend of the range's ticks: with min 0, max 1000 and a draw of
            // 0.25, the result is tick 250; the result's Kind is Unspecified.
            long ticks = minValue.Ticks + (long)((maxValue.Ticks - minValue.Ticks) * source.NextDouble());
            return new DateTime(ticks);
        }

        public static DateTime NextDateTime(this Random source)
        {
            return NextDateTime(source, DateTime.MinValue, DateTime.MaxValue);
        }
    }
}
