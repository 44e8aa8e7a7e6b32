/*
 * Adapts NLog to the ILogger base class. Each level method passes its level into one helper, which
 * builds an NLog event carrying the message, the exception and a user_no property. Each
 * IsXxxEnabled flag reads straight from the same NLog logger. The logger is fetched once per
 * instance in the constructor, so LogHelper's single shared instance means one NLog logger for the
 * whole process.
 */
using Clear.Framework.Log;
using System;

namespace Clear.Framework
{
    /// <summary>
    /// 基于Nlog的日志记录
    /// </summary>
    public class NLogging : ILogger
    {
        NLog.Logger _logger = null;

        public NLogging()
        {
            // GetCurrentClassLogger names the logger after the calling class, so NLog rules that
            // target this class's full name control every message sent through it.
            _logger = NLog.LogManager.GetCurrentClassLogger();
        }

        public override void Debug(string message, Exception ex = null,string clientId="default")
        {
            CreateLogEventLog(NLog.LogLevel.Debug, clientId, message, ex);
        }

        public override void Error(string message, Exception ex = null, string clientId = "default")
        {
            CreateLogEventLog(NLog.LogLevel.Error, clientId, message, ex);
        }

        public override void Fatal(string message, Exception ex = null, string clientId = "default")
        {
            CreateLogEventLog(NLog.LogLevel.Fatal, clientId, message, ex);
        }

        public override void Info(string message, Exception ex = null, string clientId = "default")
        {
            CreateLogEventLog(NLog.LogLevel.Info, clientId, message, ex);
        }

        public override void Trace(string message, Exception ex = null, string clientId = "default")
        {
            CreateLogEventLog(NLog.LogLevel.Trace, clientId, message, ex);
        }

        public override void Warn(string message, Exception ex = null, string clientId = "default")
        {
            CreateLogEventLog(NLog.LogLevel.Warn, clientId, message, ex);
        }

        /// <summary>
        /// 创建log事件
        /// </summary>
        /// <param name="level"></param>
        /// <param name="clientId">用户名称</param>
        /// <param name="message">消息</param>
        /// <param name="ex">exception</param>
        private void CreateLogEventLog(NLog.LogLevel level,string clientId,string message, Exception ex)
        {
           // Building the event by hand, rather than calling a level method such as _logger.Debug,
           // is what lets clientId travel as the user_no event property, which layouts can print;
           // a caller that omits clientId gets "default".
           var logEventInfo = new NLog.LogEventInfo();
           logEventInfo.Level = level;
           logEventInfo.Exception = ex;
           logEventInfo.Message = message;
           logEventInfo.Properties["user_no"] = clientId;
           _logger.Log(logEventInfo);
        }

        /// <summary>
        /// These flags let callers such as the Web API handler skip costly log formatting when
        /// NLog's configuration filters that level out.
        /// </summary>
        public override bool IsDebugEnabled
        {
            get { return _logger.IsDebugEnabled; }
        }

        public override bool IsErrorEnabled
        {
            get { return _logger.IsErrorEnabled; }
        }

        public override bool IsFatalEnabled
        {
            get { return _logger.IsFatalEnabled; }
        }

        public override bool IsInfoEnabled
        {
            get { return _logger.IsInfoEnabled; }
        }

        public override bool IsTraceEnabled
        {
            get { return _logger.IsTraceEnabled; }
        }

        public override bool IsWarnEnabled
        {
            get { return _logger.IsWarnEnabled; }
        }
    }
}
