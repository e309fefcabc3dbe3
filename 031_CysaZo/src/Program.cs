using System;
using System.Windows.Forms;

namespace CysaZo
{
    /// <summary>
    /// The tool's start: the launcher lets the user pick the UDP or the DCP device manager.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Frm_Launcher());
        }
    }
}
