/*
 * Swaps the control shown in the main window's content panel, which holds one control at a time.
 * Initialization takes the panel from the MainWindowForm bean and then drops the session
 * reference, so it must run before ShowControl, which dereferences the panel. Passing null empties
 * the panel, and a control already in the panel is left as is. Any other control replaces the
 * panel's contents, docked to fill it with a zero margin.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;

namespace ValriNia.Framework.Impl
{
    [AppConfig(Name = "TMainWindow", Type = typeof(ITMainWindow))]
    public class TMainWindowImpl : ITMainWindow, IAppInitializable, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        private Control __ContentPanel;

        public void Initialization()
        {
            MainWindowForm mainWindow = this.AppSession.GetAppBean("MainWindowForm").GetValue<MainWindowForm>();
            this.__ContentPanel = mainWindow.ContentPanel;
            this.AppSession = null;
        }

        public void ShowControl(Control param)
        {
            if (param == null)
            {
                // Layout is suspended around the change, so the panel lays out once after clearing
                // and adding rather than after each step.
                this.__ContentPanel.SuspendLayout();
                this.__ContentPanel.Controls.Clear();
                this.__ContentPanel.ResumeLayout(true);
            }
            else
            {
                if (!this.__ContentPanel.Controls.Contains(param))
                {
                    this.__ContentPanel.SuspendLayout();
                    this.__ContentPanel.Controls.Clear();

                    param.Dock = DockStyle.Fill;
                    Padding mPadding = new Padding();
                    mPadding.All = 0;
                    param.Margin = mPadding;

                    this.__ContentPanel.Controls.Add(param);
                    this.__ContentPanel.ResumeLayout(true);
                }
            }
        }

        public void Dispose()
        {
            if (this.__ContentPanel != null)
            {
                this.__ContentPanel.Controls.Clear();
                this.__ContentPanel = null;
            }
        }
    }
}
