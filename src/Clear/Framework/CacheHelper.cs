using System;
using System.Runtime.Caching;

namespace Clear.Framework
{
    /// <summary>
    /// .Net MemoryCache缓存帮助类
    /// </summary>
    public class CacheHelper
    {
        /// <summary>
        /// One process-wide named cache, created on first use; Lazy makes the creation thread-safe
        /// by default.
        /// </summary>
        private static Lazy<MemoryCache> _lazy = new Lazy<MemoryCache>(() => new MemoryCache("Default"));

        /// <summary>
        /// 缓存单例
        /// </summary>
        public static MemoryCache Instance { get { return _lazy.Value; } }
    }
}
