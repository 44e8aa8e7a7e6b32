using System;

namespace Clear.Framework.WebAPI
{
    /// <summary>
    /// POST容器
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PostModel<T>
    {
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 请求有效数据负载
        /// </summary>
        public T Data { get; set; }
    }
}
