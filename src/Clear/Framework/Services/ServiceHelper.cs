/*
 * Lets one executable act as its own Windows service installer, a console test host or the running
 * service, depending on the command line. Run reads the first user argument: /i or /u collect the
 * service name, display name and description from Name=value arguments and install or uninstall
 * through a transacted installer, while /t raises ServerStart in the console. With no argument,
 * under the service control manager, Run hands the ServerStart and ServerStop handlers to a
 * ServicesBaseExt and runs it, so handlers must be subscribed on Instance before Run.
 */
using Clear.Framework.Log;
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;

namespace Clear.Framework.Services
{
    /// <summary>
    /// windows服务 帮助类
    /// </summary>
    public class ServiceHelper
    {
        public ServiceHelper()
        {
        }

        /// <summary>
        /// 服务显示名称
        /// </summary>
        private string DisplayName { get; set; }
        /// <summary>
        /// 服务描述
        /// </summary>
        private string Description { get; set; }
        /// <summary>
        /// 服务名称
        /// </summary>
        private string ServiceName { get; set; }

        private static Lazy<ServiceHelper> _lazy = new Lazy<ServiceHelper>(() => { return new ServiceHelper(); });
        /// <summary>
        /// 服务类单例
        /// </summary>
        public static ServiceHelper Instance
        {
            get
            {
                return _lazy.Value;
            }
        }

        /// <summary>
        /// 服务期启动事件
        /// </summary>
        public event Action<string[]> ServerStart;

        /// <summary>
        /// 服务停止事件
        /// </summary>
        public event Action ServerStop;
        
        public void Run()
        {
            var args = Environment.GetCommandLineArgs();

            // Element 0 is the program path, so a length above 1 means at least one user argument;
            // the lowercase comparison also accepts /I, /U and /T.
            if (args.HasValues() && args.Length > 1)
            {
                string firstArg = args[1].ToLowerInvariant();

                if (firstArg == "/i" || firstArg == "/u")
                {
                    // Each value comes from an argument such as ServiceName=MySvc anywhere on the
                    // line; a missing one yields an empty string.
                    this.DisplayName = GetCmdValue("DisplayName");
                    this.Description = GetCmdValue("Description");
                    this.ServiceName = GetCmdValue("ServiceName");
                    // Install services
                    bool isInstall = firstArg == "/i";
                    ConfigServices(isInstall);
                    return;
                }
                else if (firstArg == "/t")
                {
                    // Test mode passes null arguments and blocks on Console.Read, so the started
                    // handlers keep running until input arrives.
                    ServerStart(null);
                    Console.Read();
                    return;
                }
                else
                {
                    LogHelper.Instance.Info("没匹配到任何的action,操作退出 当前 GetCommandLineArgs:" + string.Join(",", args));
                }
            }
            else
            {
                if (!Environment.UserInteractive)
                {
                    // Run as service
                    var servicesToRun = new ServicesBaseExt();
                    // Subscribing with += copies the invocation list present at this moment, so
                    // handlers added to this helper afterwards are not forwarded.
                    servicesToRun.ServerStart += this.ServerStart;
                    servicesToRun.ServerStop += this.ServerStop;
                    ServiceBase.Run(servicesToRun);
                }
                else
                {
                    LogHelper.Instance.Error("服务启动失败,请安装服务并以系统用户权限运行服务");
                    Console.WriteLine("请安装服务并以系统用户权限运行服务");
                }
            }
        }

        /// <summary>
        /// 执行服务
        /// </summary>
        /// <param name="install"></param>
        private void ConfigServices(bool install = true)
        {
            TransactedInstaller ti = new TransactedInstaller();
            ti.Installers.Add(new ServiceProcessInstaller
            {
                Account = ServiceAccount.LocalSystem
            });
            ti.Installers.Add(new ServiceInstaller
            {
                Description = this.Description,
                DisplayName = this.DisplayName,
                ServiceName = this.ServiceName,
                StartType = ServiceStartMode.Automatic
            });
            ti.Context = new InstallContext();
            // assemblypath tells the installer which executable the service runs; pointing it at
            // the current process's file makes the installed service launch this same program.
            ti.Context.Parameters["assemblypath"] = Process.GetCurrentProcess().MainModule.FileName;

            if (install)
                ti.Install(new Hashtable());
            else
                ti.Uninstall(null);
        }

        /// <summary>
        /// 获取对应的命令参数值
        /// </summary>
        /// <param name="cmdName"></param>
        /// <returns></returns>
        private string GetCmdValue(string cmdName)
        {
            string cmdValue = string.Empty;
            var cmdArgs = Environment.GetCommandLineArgs();
            foreach (var item in cmdArgs)
            {
                // Only the text between the first and second '=' is kept, so Description=a=b
                // yields "a". The name test is a case-insensitive prefix match, so
                // ServiceNameX=foo also answers ServiceName, and the first matching argument wins.
                var itemArr = item.Split('=');
                if (itemArr != null && itemArr.Length >= 2 && itemArr[0].ToLowerInvariant().StartsWith(cmdName.ToLowerInvariant()))
                {
                    cmdValue = itemArr[1];
                    break;
                }
            }
            return cmdValue;
        }
    }
}
