// Stand-in for the host program (the IEC programming environment can't be had): starts its window,
// as the express edition when started with `express`, and ends when its window closes.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.Run(new HostForm(Array.IndexOf(args, "express") >= 0));
            // The add-in's worker threads are foreground ones, and under Mono Environment.Exit waits on a
            // capture thread held in native code: off Windows the process ends at once.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                _exit(0);
            }
            Environment.Exit(0);
        }

        [DllImport("libc")]
        private static extern void _exit(int status);
    }
}
