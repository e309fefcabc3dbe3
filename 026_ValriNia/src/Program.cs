using System;
using System.Windows.Forms;

namespace ValriNia
{
    /// <summary>
    /// The device manager's start: the splash builds and starts the application, then the main
    /// window runs until the user closes it, which shuts the application down.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new TLauncherForm());
            TorvoLin.ITApp app = TorvoLin.TAppManager.TApp;
            if (app != null)
            {
                Application.Run(app.GetService<MainWindowForm>("MainWindowForm"));
            }
        }
    }
}
