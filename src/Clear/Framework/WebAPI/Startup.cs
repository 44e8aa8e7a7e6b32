/*
 * Builds the Web API pipeline for the OWIN host: assemblies from the Plugins folder join
 * controller discovery, routes map as controller/action, and every response passes through
 * ClearDelegatingHandler. Configuration is virtual, so a subclass can replace the whole setup.
 */
using Microsoft.Owin.Hosting;
using Owin;
using System;
using System.Web.Http;

namespace Clear.Framework.WebAPI
{
    public class Startup
    {
        /// <summary>
        /// WebAppStart
        /// </summary>
        /// <param name="appBuilder"></param>
        public virtual void Configuration(IAppBuilder appBuilder)
        {
            var config = new HttpConfiguration();
            config.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new ExtendedDefaultAssembliesResolver());
            config.Routes.MapHttpRoute(name: "ClearApi", routeTemplate: "{controller}/{action}", defaults: new { id = RouteParameter.Optional });
            config.MessageHandlers.Add(new ClearDelegatingHandler());
            appBuilder.UseWebApi(config);
        }
    }
}
