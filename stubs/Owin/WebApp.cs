// Stand-in for the Microsoft.Owin.Hosting and Microsoft.Owin.Host.HttpListener packages, which
// NuGet here does not serve: only what Clear.Framework calls. It listens with
// System.Net.HttpListener and passes each request to the handler that the Startup class set up.
using Owin;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Hosting;

namespace Microsoft.Owin.Hosting
{
    /// <summary>
    /// Starts a web application on a url.
    /// </summary>
    public static class WebApp
    {
        /// <summary>
        /// Runs TStartup's Configuration and serves the result on the url (e.g. http://*:7778);
        /// dispose the returned object to stop.
        /// </summary>
        public static IDisposable Start<TStartup>(string url)
        {
            var builder = new AppBuilder();
            var startup = Activator.CreateInstance(typeof(TStartup));
            typeof(TStartup).GetMethod("Configuration", new[] { typeof(IAppBuilder) }).Invoke(startup, new object[] { builder });
            var listener = new HttpListener();
            listener.Prefixes.Add(url.TrimEnd('/') + "/");
            listener.Start();
            var invoker = new HttpMessageInvoker(builder.Handler);
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    var ignored = Task.Run(() => Serve(invoker, context));
                }
            });
            return listener;
        }

        private static async Task Serve(HttpMessageInvoker invoker, HttpListenerContext context)
        {
            var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), context.Request.Url);
            var body = new System.IO.MemoryStream();
            // The body is copied whole into memory before the handler runs, whereas the Katana
            // HttpListener host hands the request stream to the pipeline as it arrives.
            context.Request.InputStream.CopyTo(body);
            request.Content = new ByteArrayContent(body.ToArray());
            foreach (string name in context.Request.Headers)
            {
                var values = context.Request.Headers.GetValues(name);
                if (!request.Headers.TryAddWithoutValidation(name, values))
                    request.Content.Headers.TryAddWithoutValidation(name, values);
            }
            bool isLocal = context.Request.IsLocal;
            request.Properties[HttpPropertyKeys.IsLocalKey] = new Lazy<bool>(() => isLocal);

            var reply = context.Response;
            using (var response = await invoker.SendAsync(request, CancellationToken.None))
            {
                reply.StatusCode = (int)response.StatusCode;
                reply.StatusDescription = response.ReasonPhrase;
                var headers = response.Content == null ? response.Headers : response.Headers.Concat(response.Content.Headers);
                foreach (var header in headers.Where(h => h.Key != "Content-Length" && h.Key != "Transfer-Encoding"))
                    reply.Headers[header.Key] = string.Join(", ", header.Value);
                var bytes = response.Content == null ? new byte[0] : await response.Content.ReadAsByteArrayAsync();
                reply.ContentLength64 = bytes.Length;
                reply.OutputStream.Write(bytes, 0, bytes.Length);
            }
            reply.Close();
        }

        private class AppBuilder : IAppBuilder
        {
            public HttpMessageHandler Handler { get; set; }
        }
    }
}
