/*
 * Bridges the service control manager's start and stop callbacks to two events, so the service's
 * work lives in subscribed handlers; base handling runs first, and a missing subscriber is
 * skipped.
 */
using System;
using System.ServiceProcess;

namespace Clear.Framework.Services
{
    /// <summary>
    /// .net 服务类
    /// </summary>
    public class ServicesBaseExt : ServiceBase
    {
        /// <summary>
        /// 服务期启动事件
        /// </summary>
        public event Action<string[]> ServerStart;
        /// <summary>
        /// 服务停止事件
        /// </summary>
        public event Action ServerStop;
        
        protected override void OnStart(string[] args)
        {
            base.OnStart(args);
            //启动事件
            if (ServerStart!=null)
                ServerStart(args);
        }

        protected override void OnStop()
        {
            base.OnStop();
            //停止事件
            if (ServerStop!=null)
                ServerStop();
        }
    }
}
