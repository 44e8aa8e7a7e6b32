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
        /// The process-wide cache named "Default" (a new MemoryCache may not take that reserved
        /// name), taken on first use; Lazy makes this thread-safe by default.
        /// </summary>
        private static Lazy<MemoryCache> _lazy = new Lazy<MemoryCache>(() => MemoryCache.Default);

        /// <summary>
        /// 缓存单例
        /// </summary>
        public static MemoryCache Instance { get { return _lazy.Value; } }
    }
}
