/*
 * Hands out one lazily built NLogging as an ILogger, so every caller shares a single logger; Lazy
 * makes its first creation thread-safe.
 */
using System;

namespace Clear.Framework.Log
{
    public class LogHelper
    {
        private static Lazy<NLogging> _lazy = new Lazy<NLogging>(() => { return new NLogging(); });

        /// <summary>
        /// 日志记录单例
        /// </summary>
        public static ILogger Instance
        {
            get
            {
                return _lazy.Value;
            }
        }
    }
}
