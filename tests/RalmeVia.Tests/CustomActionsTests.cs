using System.Net;
using System.Net.Sockets;
using Xunit;

namespace RalmeVia.Tests
{
    public class CustomActionsTests
    {
        const string Exe = "RalmeVia.CustomActions.Console.exe";

        [Fact]
        public void FreePort_skips_a_port_in_use_and_returns_the_next_as_exit_code()
        {
            var busy = new TcpListener(IPAddress.Loopback, 9001);
            busy.Start();
            try
            {
                // The process exit code keeps the low 8 bits of the port on Unix.
                Assert.Equal(9002 & 0xFF, Programs.Run(Exe, "FreePort 9000") & 0xFF);
            }
            finally { busy.Stop(); }
        }
    }
}
