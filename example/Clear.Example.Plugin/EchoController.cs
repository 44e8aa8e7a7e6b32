using Clear.Framework.WebAPI;
using System;
using System.Web.Http;

namespace Clear.Example.Plugin
{
    /// <summary>
    /// Plug-in controller: one action for each kind of reply.
    /// </summary>
    public class EchoController : BaseApiController
    {
        /// <summary>
        /// A value: wrapped with code "0".
        /// </summary>
        [HttpPost]
        public string[] Value(PostModel<string> model)
        {
            return new[] { model.Version, model.Data, model.Timestamp.ToString("yyyy-MM-dd") };
        }

        /// <summary>
        /// A JSON string: written raw.
        /// </summary>
        [HttpPost]
        public string Json(PostModel<string> model)
        {
            return "{\"echo\":\"" + model.Data + "\"}";
        }

        /// <summary>
        /// A plain object: serialized as it is.
        /// </summary>
        [HttpPost]
        public object Plain(PostModel<string> model)
        {
            return new { echo = model.Data };
        }

        /// <summary>
        /// A thrown exception: code "-1" with its message.
        /// </summary>
        [HttpPost]
        public string Fail(PostModel<string> model)
        {
            throw new InvalidOperationException("failed: " + model.Data);
        }
    }
}
