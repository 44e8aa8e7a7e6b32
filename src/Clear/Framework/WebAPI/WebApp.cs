/*
 * Starts the OWIN self-hosted server at the given URL using Startup; disposing the returned object
 * stops it listening.
 */
using Microsoft.Owin.Hosting;
using Owin;
using System;
using System.Net.Http;

namespace Clear.Framework.WebAPI
{
    public class WebApp
    {
        /// <summary>
        /// 初始化Web服务
        /// </summary>
        /// <param name="url">绑定地址如:http://*:7778 最后不要加/</param>
        /// <returns></returns>
        public static IDisposable Init(string url)
        {
            return Microsoft.Owin.Hosting.WebApp.Start<Startup>(url);
        }
    }
}
