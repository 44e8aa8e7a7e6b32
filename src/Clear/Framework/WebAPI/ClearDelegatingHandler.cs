/*
 * Wraps every Web API response in the APIResultModel envelope and, when debug logging is on, logs
 * the request URL, the body, the reply and the elapsed time. SendAsync reads the request first,
 * then chains a continuation onto the inner pipeline that rebuilds the response, then logs that
 * response. The client id for the log comes from a user_no field in a JSON request body.
 */
using Clear.Framework.Log;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace Clear.Framework.WebAPI
{
    /// <summary>
    /// 统一请求拦截器  回发内容为APIResultModel
    /// </summary>
    public class ClearDelegatingHandler : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Task<HttpResponseMessage> response;

            // The stopwatch exists only while debug logging is on; RecordResponse checks for null
            // before reading it.
            System.Diagnostics.Stopwatch sw = null;
            // 记录调试日志
            if (LogHelper.Instance.IsDebugEnabled)
            {
                sw = new System.Diagnostics.Stopwatch();
                sw.Start();
            }

            string clientId;
            // 记录请求有效负载
            var log = RecordRequest(request, out clientId);
            response = ProcessAction(request, cancellationToken);
            // When debug is on, RecordResponse waits on response.Result, so this thread blocks
            // until the action and the rewrap finish before the task is returned.
            RecordResponse(sw, log, response, clientId);

            return response;
        }

        private StringContent GetStringContent(object obj)
        {
            // Envelopes and bare data alike are written as compact UTF-8 JSON with camel-cased
            // names.
            return new StringContent(SerializerHelper.Serialize(obj, false,true), Encoding.UTF8, "application/json");
        }

        private Task<HttpResponseMessage> ProcessAction(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return base
                   .SendAsync(request, cancellationToken)
                   .ContinueWith((Task<HttpResponseMessage> task) =>
                   {
                       // The code starts at "-1" and becomes "0" only on the success path that
                       // wraps the data.
                       var model = new APIResultModel
                       {
                           code = "-1"
                       };
                       // A new response replaces the action's own, so only the status code, reason
                       // phrase and content set below reach the client.
                       HttpResponseMessage hrm = new HttpResponseMessage();
                       try
                       {
                           if (!task.Result.IsSuccessStatusCode)
                           {
                               // A 404 with the reason phrase Not Found gives "Not Found(404)".
                               model.message = String.Format("{0}({1})", task.Result.ReasonPhrase, (int)task.Result.StatusCode);
                               // Reads the content's Value property by reflection to reach a Web
                               // API HttpError; no content, or content without a Value property,
                               // keeps the reason phrase as the message.
                               var httpError = task.Result.Content?.GetType().GetProperty("Value")?.GetValue(task.Result.Content) as HttpError;
                               // When an HttpError is found, its exception message wins over its
                               // detail, and the detail wins over its plain message.
                               if (httpError != null)
                                   model.message = httpError.ExceptionMessage ?? httpError.MessageDetail ?? httpError.Message;
                               // The original failure status is kept, while the body becomes the
                               // "-1" envelope.
                               hrm.StatusCode = task.Result.StatusCode;
                               if (httpError != null)
                                   Clear.Framework.Log.LogHelper.Instance.Error(string.Format("请求发生异常 message:{0} MessageDetail:{1}", httpError.Message, httpError.ExceptionMessage ?? httpError.MessageDetail ?? httpError.Message));
                               hrm.Content = GetStringContent(model);
                           }
                           else
                           {
                               if (task.Result.Content != null)
                                   model.data = task.Result.Content.ReadAsAsync<object>().Result;

                               // The data takes one of three shapes. A string is sent as-is with a
                               // JSON content type. A value whose direct base type is
                               // System.Object is serialized bare, with no envelope. Anything
                               // else, null included, is wrapped with code "0" and message "OK".
                               if (model.data is string)
                               {
                                   hrm.Content = new StringContent(model.data.ToString(), Encoding.UTF8, "application/json");
                               }
                               else if (model.data != null && model.data.GetType().BaseType.FullName == "System.Object")
                               {
                                   hrm.Content = GetStringContent(model.data);
                               }
                               else
                               {
                                   model.code = "0";
                                   model.message = "OK";
                                   hrm.Content = GetStringContent(model);
                               }
                           }
                       }
                       catch (Exception e)
                       {
                           model.message = e.Message;
                           // Any exception while rewrapping, including one raised by reading the
                           // result, becomes a 400 whose reason phrase and message both carry the
                           // exception text.
                           hrm.StatusCode = HttpStatusCode.BadRequest;
                           hrm.ReasonPhrase = e.Message;
                           hrm.Content = GetStringContent(model);
                           Clear.Framework.Log.LogHelper.Instance.Error("拦截器中ProcessAction发生异常", e);
                       }

                       return hrm;
                   });
        }

        private StringBuilder RecordRequest(HttpRequestMessage request, out string clientId)
        {
            clientId = "default";
            StringBuilder log = null;
            if (LogHelper.Instance.IsDebugEnabled)
            {
                log = new StringBuilder();
                log.Append("请求地址:");
                log.Append(request.RequestUri.ToString());
                log.Append(Environment.NewLine);
                log.Append("请求参数:");
                log.Append(Environment.NewLine);
                // The whole request body is read as text for the log, blocking on Result.
                string parameters = request.Content.ReadAsStringAsync().Result;
                log.Append(parameters);

                if (!string.IsNullOrWhiteSpace(parameters))
                {
                    JObject jobj = null;
                    // A body that is not JSON, such as form data, is logged under "default".
                    try
                    {
                        // A JSON array or scalar body is not a JObject, so it leaves the id at
                        // "default".
                        jobj = JsonConvert.DeserializeObject(parameters) as JObject;
                    }
                    catch (JsonException)
                    {
                    }
                    if (jobj != null)
                    {
                        // A JSON object without user_no gives null, and null + "" is an empty
                        // string, so the id becomes "" rather than "default".
                        clientId = jobj["user_no"] + "";
                    }
                }
            }
            return log;
        }

        private void RecordResponse(System.Diagnostics.Stopwatch sw, StringBuilder sb, Task<HttpResponseMessage> response,string clientId)
        {
            // 记录调试日志
            if (LogHelper.Instance.IsDebugEnabled)
            {
                sb.Append(Environment.NewLine);
                sb.Append("输出参数:");
                sb.Append(Environment.NewLine);
                // Every path in ProcessAction sets a StringContent, which holds its text in
                // memory, so reading it here still leaves it for the client.
                sb.Append(response.Result.Content.ReadAsStringAsync().Result);
                sb.Append(Environment.NewLine);

                if (sw != null)
                {
                    sw.Stop();
                    sb.Append("处理时间(毫秒):");
                    // The "0,0" format adds group separators, so 1234 ms is written as 1,234 under
                    // a culture that groups with commas.
                    sb.Append(sw.ElapsedMilliseconds.ToString("0,0"));
                }

                LogHelper.Instance.Debug(sb.ToString(), null, clientId);
            }
        }
    }
}
