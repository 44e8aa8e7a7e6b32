/*
 * Starts the Web API host with WebApp.Init on a fresh local port in each test, then calls the echo
 * plug-in and FaultController over HTTP. The tests check which replies get wrapped in the
 * code/message/data envelope and which are passed through, which status codes are kept, and what
 * the logger writes. Every request must be sent before the host is disposed.
 */
using Clear.Framework.Log;
using Clear.Framework.WebAPI;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using Xunit;

namespace Clear.Framework.Tests
{
    /// <summary>
    /// Gives replies that hold no value or HttpError for ClearDelegatingHandler to read.
    /// </summary>
    public class FaultController : BaseApiController
    {
        [HttpGet]
        public HttpResponseMessage Text()
        {
            // Plain text holds no object value. The tests expect this to come back as 400, with a
            // message that starts "No MediaTypeFormatter".
            return new HttpResponseMessage { Content = new StringContent("plain text") };
        }

        [HttpGet]
        public HttpResponseMessage Denied()
        {
            // A bare 401 with no body comes back wrapped, with the message "Unauthorized(401)".
            return new HttpResponseMessage(HttpStatusCode.Unauthorized);
        }

        [HttpGet]
        public HttpResponseMessage Gone()
        {
            // Only the 410 status is checked for this reply.
            return new HttpResponseMessage(HttpStatusCode.Gone) { Content = new StringContent("gone") };
        }
    }

    /// <summary>
    /// Jobs 1-6: the Web API host with the example plug-in, reply wrapping, PostModel and logging.
    /// </summary>
    public class WebApiTests
    {
        private static string FreeUrl()
        {
            // Port 0 makes the OS pick a free port. The listener is stopped at once so that
            // WebApp.Init can bind to that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://localhost:" + port;
        }

        private static Task<HttpResponseMessage> Post(HttpClient client, string url, string json)
        {
            return client.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json"));
        }

        [Fact]
        public async Task PluginActionsAreServedAndRepliesWrapped()
        {
            string url = FreeUrl();
            // Value echoes the version, the data and the timestamp's date part formatted
            // yyyy-MM-dd.
            const string body = "{\"timestamp\":\"2026-01-02T03:04:05\",\"version\":\"1.0\",\"data\":\"hi\"}";
            using (var client = new HttpClient())
            {
                using (WebApp.Init(url))
                {
                    // Value's string array gets wrapped with code "0". Json's string is written
                    // raw and Plain's object is serialized as it is, so both of them give the same
                    // text.
                    Assert.Equal("{\"code\":\"0\",\"message\":\"OK\",\"data\":[\"1.0\",\"hi\",\"2026-01-02\"]}",
                        await (await Post(client, url + "/echo/value", body)).Content.ReadAsStringAsync());
                    Assert.Equal("{\"echo\":\"hi\"}", await (await Post(client, url + "/echo/json", body)).Content.ReadAsStringAsync());
                    Assert.Equal("{\"echo\":\"hi\"}", await (await Post(client, url + "/echo/plain", body)).Content.ReadAsStringAsync());
                }
                // Once the host has been disposed, nothing listens on the port, so the post fails
                // with HttpRequestException.
                await Assert.ThrowsAsync<HttpRequestException>(() => Post(client, url + "/echo/plain", body));
            }
        }

        [Fact]
        public async Task FailuresKeepTheirStatusAndFaultsGiveBadRequest()
        {
            string url = FreeUrl();
            using (var client = new HttpClient())
            using (WebApp.Init(url))
            {
                // An unknown controller keeps its 404 status, and the routing message comes back
                // in the envelope with code "-1".
                var unknown = await client.GetAsync(url + "/nothing/here");
                Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
                Assert.Equal("{\"code\":\"-1\",\"message\":\"No type was found that matches the controller named 'nothing'.\",\"data\":null}",
                    await unknown.Content.ReadAsStringAsync());

                // The action throws, so the reply is 500 with the exception's own message.
                var thrown = await Post(client, url + "/echo/fail", "{\"data\":\"x\"}");
                Assert.Equal(HttpStatusCode.InternalServerError, thrown.StatusCode);
                Assert.Equal("{\"code\":\"-1\",\"message\":\"failed: x\",\"data\":null}", await thrown.Content.ReadAsStringAsync());

                var fault = await client.GetAsync(url + "/fault/text");
                Assert.Equal(HttpStatusCode.BadRequest, fault.StatusCode);
                Assert.StartsWith("{\"code\":\"-1\",\"message\":\"No MediaTypeFormatter", await fault.Content.ReadAsStringAsync());

                var denied = await client.GetAsync(url + "/fault/denied");
                Assert.Equal(HttpStatusCode.Unauthorized, denied.StatusCode);
                Assert.Equal("{\"code\":\"-1\",\"message\":\"Unauthorized(401)\",\"data\":null}", await denied.Content.ReadAsStringAsync());
                Assert.Equal(HttpStatusCode.Gone, (await client.GetAsync(url + "/fault/gone")).StatusCode);
            }
        }

        [Fact]
        public async Task RequestsAreLoggedAtDebugUnderTheirUserNo()
        {
            string url = FreeUrl();
            // The user_no field in the body becomes the client id in the log entry, where other
            // entries show "default".
            const string body = "{\"data\":\"logged\",\"user_no\":\"u5\"}";
            using (var client = new HttpClient())
            using (WebApp.Init(url))
            {
                await Post(client, url + "/echo/json", body);
                // The form body binds version and data. timestamp is missing, so it keeps its
                // default value, and that value is what gets formatted into the reply.
                var form = await client.PostAsync(url + "/echo/value", new StringContent("version=1.0&data=form", Encoding.UTF8, "application/x-www-form-urlencoded"));
                Assert.Equal("{\"code\":\"0\",\"message\":\"OK\",\"data\":[\"1.0\",\"form\",\"0001-01-01\"]}", await form.Content.ReadAsStringAsync());
            }

            // The entry holds the level, the user number, the request address, the request body,
            // the reply body and the elapsed time in milliseconds, each under a Chinese label.
            string entry = "DEBUG u5 请求地址:" + url + "/echo/json" + Environment.NewLine + "请求参数:" + Environment.NewLine + body
                + Environment.NewLine + "输出参数:" + Environment.NewLine + "{\"echo\":\"logged\"}" + Environment.NewLine + "处理时间(毫秒):";
            Assert.Contains(entry, Log.Read());
        }

        [Fact]
        public void LogEntriesCarryLevelClientIdAndException()
        {
            string id = Guid.NewGuid().ToString();
            // A fresh GUID makes these entries unique, so matches in the shared log files can only
            // come from this run.
            LogHelper.Instance.Warn("warned " + id, new InvalidOperationException("broken " + id));
            LogHelper.Instance.Trace("traced " + id, null, "c6");

            string log = Log.Read();
            // With no client id given, "default" is written, and the exception's type and message
            // follow the text.
            Assert.Contains("WARN default warned " + id + " System.InvalidOperationException: broken " + id, log);
            Assert.Contains("TRACE c6 traced " + id, log);
            // This passes only if the logging configuration enables the Trace level.
            Assert.True(LogHelper.Instance.IsTraceEnabled);
        }
    }
}
