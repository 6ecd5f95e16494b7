using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// The phone, Forms and the app's singletons are global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Core.Tests
{
    /// <summary>
    /// The school's server stand-in, started once for the test run on a free port of this
    /// machine; the app finds it through API_URL, as the README's commands do.
    /// </summary>
    public static class Servidor
    {
        static readonly Lazy<string> _url = new Lazy<string>(Iniciar);

        public static string Url => _url.Value;

        static string Iniciar()
        {
            var livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)livre.LocalEndpoint).Port}";
            livre.Stop();

            var processo = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Server.dll")}\" --urls {url}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            processo.OutputDataReceived += (s, e) => { };
            processo.ErrorDataReceived += (s, e) => { };
            processo.BeginOutputReadLine();
            processo.BeginErrorReadLine();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { processo.Kill(true); } catch { } };

            using (var http = new HttpClient())
            {
                for (var tentativa = 0; ; tentativa++)
                {
                    try
                    {
                        if (http.GetAsync(url + "/mobile/v3.0/data-hora").Result.IsSuccessStatusCode) break;
                    }
                    catch (AggregateException) when (tentativa < 300) { }
                    Thread.Sleep(100);
                }
            }

            Environment.SetEnvironmentVariable("API_URL", url);
            return url;
        }
    }
}
