/*
 * Runs Clear.Example.exe as a child process to test the console run and the handling of an unknown
 * argument. A second test calls ServicesBaseExt's non-public OnStart and OnStop through reflection
 * and checks that each one raises its event.
 */
using Clear.Framework.Services;
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Clear.Framework.Tests
{
    /// <summary>
    /// Job 7: the example program's Main through ServiceHelper, and the service's start and stop.
    /// </summary>
    public class ServiceTests
    {
        private static Process StartExample(string argument)
        {
            // This needs mono on the path and Clear.Example.exe in the test's base directory.
            // Standard input is redirected so that the test can send Enter.
            var info = new ProcessStartInfo("mono", "Clear.Example.exe " + argument)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true
            };
            return Process.Start(info);
        }

        [Fact]
        public async Task ConsoleRunServesUntilEnter()
        {
            using (var example = StartExample("/t"))
            using (var client = new HttpClient())
            {
                string reply = null;
                // Polls up to 60 times, 500 ms apart (about 30 s), while the child starts its
                // host. A refused connection throws HttpRequestException, which is swallowed so
                // the loop tries again.
                for (int i = 0; i < 60 && reply == null; i++)
                {
                    try
                    {
                        var response = await client.PostAsync("http://localhost:7778/echo/plain", new StringContent("{\"data\":\"t\"}", Encoding.UTF8, "application/json"));
                        reply = await response.Content.ReadAsStringAsync();
                    }
                    catch (HttpRequestException)
                    {
                    }
                    if (reply == null)
                        await Task.Delay(500);
                }
                // A blank line on standard input ends the "/t" console run, so the process should
                // exit within 30 s.
                example.StandardInput.WriteLine();
                Assert.True(example.WaitForExit(30000));
                Assert.Equal("{\"echo\":\"t\"}", reply);
            }
        }

        [Fact]
        public void UnmatchedArgumentIsLogged()
        {
            using (var example = StartExample("/unknown"))
                Assert.True(example.WaitForExit(30000));
            string log = Log.Read();
            // The program logs this message followed by the command-line arguments joined with
            // commas, and the test reads it back from the shared log files.
            Assert.Contains("没匹配到任何的action,操作退出 当前 GetCommandLineArgs:", log);
            Assert.Contains("Clear.Example.exe,/unknown", log);
        }

        [Fact]
        public void ServiceStartAndStopRaiseTheEvents()
        {
            var service = new ServicesBaseExt();
            string[] started = null;
            bool stopped = false;
            service.ServerStart += args => started = args;
            service.ServerStop += () => stopped = true;

            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // The arguments given to OnStart must reach ServerStart's handler unchanged.
            typeof(ServicesBaseExt).GetMethod("OnStart", flags).Invoke(service, new object[] { new[] { "a" } });
            typeof(ServicesBaseExt).GetMethod("OnStop", flags).Invoke(service, null);

            Assert.Equal(new[] { "a" }, started);
            Assert.True(stopped);
        }
    }
}
