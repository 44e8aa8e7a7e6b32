using System;

namespace Clear.Framework.Log
{
    /// <summary>
    /// 系统统一日志接口
    /// </summary>
    public abstract class ILogger
    {
        /// <summary>
        /// 信息
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="ex">异常对象</param>
        /// <param name="clientId">用户名称</param>
        public abstract void Info(string message, System.Exception ex = null, string clientId = "default");

        /// <summary>
        /// 调试
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="ex">异常对象</param>
        /// <param name="clientId">用户名称</param>
        public abstract void Debug(string message, System.Exception ex = null, string clientId = "default");

        /// <summary>
        /// 警告
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="ex">异常对象</param>
        /// <param name="clientId">用户名称</param>
        public abstract void Warn(string message, System.Exception ex = null, string clientId = "default");

        /// <summary>
        /// 错误
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="ex">异常对象</param>
        /// <param name="clientId">用户名称</param>
        public abstract void Error(string message, System.Exception ex = null, string clientId = "default");

        /// <summary>
        /// 跟踪
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="ex">异常对象</param>
        /// <param name="clientId">用户名称</param>
        public abstract void Trace(string message, System.Exception ex = null, string clientId = "default");

        /// <summary>
        /// 致命
        /// </summary>
        /// <param name="message">消息</param>
        /// <param name="ex">异常对象</param>
        /// <param name="clientId">用户名称</param>
        public abstract void Fatal(string message, System.Exception ex = null, string clientId = "default");

        /// <summary>
        /// 调试
        /// </summary>
        public abstract bool IsDebugEnabled { get; }
        /// <summary>
        /// 错误
        /// </summary>
        public abstract bool IsErrorEnabled { get; }
        /// <summary>
        /// 致命
        /// </summary>
        public abstract bool IsFatalEnabled { get; }
        /// <summary>
        /// 信息
        /// </summary>
        public abstract bool IsInfoEnabled { get; }
        /// <summary>
        /// 跟踪
        /// </summary>
        public abstract bool IsTraceEnabled { get; }
        /// <summary>
        /// 警告
        /// </summary>
        public abstract bool IsWarnEnabled { get; }
    }
}
