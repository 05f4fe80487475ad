using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using WrappedReaper;
using Xunit;

namespace WrappedReaper.Tests
{
    public class AvatarTests
    {
        static int FreePort()
        {
            // Port 0 lets the system pick a free port; stopping the listener leaves that port for
            // the stub to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static bool AvatarStatusThrough(int port)
        {
            // Restored in the finally so later requests in the process don't go through this
            // proxy.
            IWebProxy saved = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            try
            {
                return ReaperHelper.getAvatarStatus();
            }
            finally
            {
                WebRequest.DefaultWebProxy = saved;
            }
        }

        static bool AvatarStatusWhereLookupSays(string table)
        {
            int port = FreePort();
            // The stub is named by a relative path, so the working directory must be the test
            // output folder that holds IpLookup.exe.
            var start = new ProcessStartInfo("mono", "IpLookup.exe " + port + " " + table)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            using (Process lookup = Process.Start(start))
            {
                try
                {
                    // Waits for the stub's "listening" line so the request is not sent before the
                    // stub accepts connections.
                    lookup.StandardOutput.ReadLine();
                    return AvatarStatusThrough(port);
                }
                finally
                {
                    // The stub loops forever, so it has to be killed.
                    lookup.Kill();
                }
            }
        }

        [Fact]
        public void AvatarStatusIsTrueOnlyWhenTheLookupAnswersChina()
        {
            Assert.True(AvatarStatusWhereLookupSays("127.0.0.1=中国"));
            Assert.False(AvatarStatusWhereLookupSays("127.0.0.1=日本"));
            Assert.False(AvatarStatusThrough(FreePort()));
        }
    }
}
