/*
 * Watches, once per second, whether a NetTicket or NetTicket.vshost process is running, and keeps
 * one NetTicketWorkServer process alive beside it. A named mutex lets only the first launched copy
 * poll, and later copies return at once. When no NetTicket process remains, it kills every
 * NetTicketWorkServer and KingServerCenter process and then ends itself.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace ListenServerCenter
{
    internal class Program
    {
        public static void Main(string[] args)
        {
                bool createdNew;
                // createdNew is false when another process already created a mutex with this name,
                // so a second launch skips the loop.
                Mutex mutex = new Mutex(false, "ListenServerCenter", out createdNew); // 创建一个互斥体          
                if (createdNew) //自己进程未打开
                {
                    try
                    {
                        while (true)
                        {
                            int NetTicketWorkServerN = Process.GetProcessesByName("NetTicketWorkServer").Length;
                            int NetTicketN = Process.GetProcessesByName("NetTicket").Length;
                            int NetTicketVshostN = Process.GetProcessesByName("NetTicket.vshost").Length;
                            if (NetTicketN != 0 || NetTicketVshostN != 0)
                            {
                                if (NetTicketWorkServerN == 0)
                                {
                                    // The path is the application base directory plus the file
                                    // name, so NetTicketWorkServer.exe must sit beside this
                                    // program.
                                    Process.Start(AppDomain.CurrentDomain.BaseDirectory + "NetTicketWorkServer.exe");
                                }
                            }
                            else
                            {
                                 KillProcesses("NetTicketWorkServer");
                                 KillProcesses("KingServerCenter");  
                                 
                                // Killing itself is what ends the loop, and it also closes the
                                // mutex handle so a later launch can poll again.
                                Process.GetCurrentProcess().Kill();//自己杀掉自己
                            }
                            Thread.Sleep(1000);
                        }

                    }
                    catch (Exception)
                    {

                    }
                }
        }


        /// <summary>
        /// Kills each running process with this name, and does nothing when none is found.
        /// </summary>
        public static void KillProcesses(string processName)
        {
            Process[] processes =  Process.GetProcessesByName(processName);
             if (processes != null && processes.Length > 0)  
             {  
                 foreach (Process process in processes)  
                 {  
                     process.Kill();//再杀掉所有同名进程  
                 }  
             }  
        }
    }
}
