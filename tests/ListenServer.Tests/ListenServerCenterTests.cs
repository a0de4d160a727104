/*
 * Integration test that launches NetTicket, KingServerCenter and ListenServerCenter from the test
 * output folder and checks their process counts. Run records each process it starts, so the
 * finally block can kill leftovers even after a failed assertion.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace ListenServerCenter.Tests
{
    public class ListenServerCenterTests
    {
        static Process Run(List<Process> started, string name)
        {
            Process process = Process.Start(Path.Combine(AppContext.BaseDirectory, name));
            started.Add(process);
            return process;
        }

        static int Count(string name)
        {
            return Process.GetProcessesByName(name).Length;
        }

        [Theory]
        [InlineData("NetTicket")]
        [InlineData("NetTicket.vshost")]
        public void KeepsOneWorkServerWhileNetTicketRunsAndEndsAllWithIt(string netTicketName)
        {
            var started = new List<Process>();
            try
            {
                Process netTicket = Run(started, netTicketName);
                Run(started, "KingServerCenter");
                Process listener = Run(started, "ListenServerCenter");
                // A fixed three-second pause gives the listener time to start its worker before
                // counting.
                Thread.Sleep(3000);
                Assert.Equal(1, Count("NetTicketWorkServer"));

                // A second listener instance must exit within three seconds while the first keeps
                // running.
                Assert.True(Run(started, "ListenServerCenter").WaitForExit(3000));
                Assert.False(listener.HasExited);

                netTicket.Kill();
                Assert.True(listener.WaitForExit(5000));
                // After NetTicket is killed, the listener must exit within five seconds with code
                // 137.
                Assert.Equal(137, listener.ExitCode);
                Assert.Equal(0, Count("NetTicketWorkServer"));
                Assert.Equal(0, Count("KingServerCenter"));
            }
            finally
            {
                // Work servers are started by the listener, not by Run, so they are collected by
                // name for cleanup.
                started.AddRange(Process.GetProcessesByName("NetTicketWorkServer"));
                foreach (Process process in started)
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                    }
                }
            }
        }
    }
}
