using Clear.Framework.Services;
using System;

namespace Clear.Example
{
    /// <summary>
    /// A back-end program: ServiceHelper starts and stops the Web API host.
    /// </summary>
    public class Program
    {
        public static void Main()
        {
            IDisposable webApp = null;
            ServiceHelper.Instance.ServerStart += args => webApp = Clear.Framework.WebAPI.WebApp.Init("http://localhost:7778");
            ServiceHelper.Instance.ServerStop += () => webApp.Dispose();
            ServiceHelper.Instance.Run();
        }
    }
}
