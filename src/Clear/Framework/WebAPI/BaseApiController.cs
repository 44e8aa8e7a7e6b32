using System.Web.Http;

namespace Clear.Framework.WebAPI
{
    /// <summary>
    /// webapi控制器基类
    /// </summary>
    public class BaseApiController : ApiController
    {
    }
}
