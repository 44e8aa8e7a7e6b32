// Stand-in for the Owin and Microsoft.AspNet.WebApi.Owin packages, which NuGet here does not
// serve: only what Clear.Framework calls. UseWebApi hands the configuration to Web API's own
// HttpServer, which Microsoft.Owin.Hosting.WebApp then serves.
using System.Net.Http;
using System.Web.Http;

namespace Owin
{
    /// <summary>
    /// Collects the handler that a Startup class sets up for the server.
    /// </summary>
    public interface IAppBuilder
    {
        /// <summary>
        /// The handler every request is sent to.
        /// </summary>
        HttpMessageHandler Handler { get; set; }
    }

    /// <summary>
    /// Web API on the app builder.
    /// </summary>
    public static class WebApiAppBuilderExtensions
    {
        /// <summary>
        /// Serves the configuration's routes, services and message handlers.
        /// </summary>
        public static IAppBuilder UseWebApi(this IAppBuilder builder, HttpConfiguration configuration)
        {
            builder.Handler = new HttpServer(configuration);
            return builder;
        }
    }
}
