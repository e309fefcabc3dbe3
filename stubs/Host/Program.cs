// Stand-in for the host program (the IEC programming environment can't be had): starts its window.
using System;
using System.Windows.Forms;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.Run(new HostForm());
        }
    }
}
