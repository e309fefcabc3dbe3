/*
 * Keeps the single open project. OpenProject closes any current project, records the calling
 * thread as the GUI thread, creates a project bean from three JSON paths, opens it and docks its
 * explorer control into the root GUI. CloseProject empties the root GUI, closes and drops the
 * project, and forces a collection.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Threading;
using TorvoLin;

namespace PelmeDor
{
    [AppConfig(Name = "TPManager"
              ,Type = typeof(ITPManager))]
    public class TPManagerImpl : ITPManager, System.IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private ITP __Project;
        public ITP Project
        {
            get
            {
                return __Project;
            }
        }

        [AppResource]
        public IAppSession AppSession;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        public void OpenProject(JToken param)
        {
            // A missing key yields null, which is assigned to the project unchanged.
            string projectPath = param.Value<string>("ProjectPath");
            string projectName = param.Value<string>("ProjectName");
            string projectDataPath = param.Value<string>("ProjectDataPath");

            // Closing first keeps at most one project open and leaves the root GUI holding only
            // the new explorer.
            CloseProject();

            log.Debug("打开项目...");

            GUIStack.GUIThreadId = Thread.CurrentThread.ManagedThreadId;

            __Project = AppSession.GetAppBean("TP").GetValue<ITP>();
            __Project.ProjectPath = projectPath;
            __Project.ProjectName = projectName;
            __Project.ProjectDataPath = projectDataPath;
            __Project.Open();

            System.Windows.Forms.Control explorer = __Project.GetExplorer();

            if (explorer != null)
            {
                explorer.Top = 0;
                explorer.Left = 0;
                // Fill docking sizes the explorer to the whole root GUI, overriding Top and Left
                // once layout runs.
                explorer.Dock = System.Windows.Forms.DockStyle.Fill;
                GUIStack.RootGUI.Controls.Add(explorer);
            }

            log.Debug("打开完成");
        }

        public void CloseProject()
        {
            log.Debug("关闭项目...");

            if (__Project != null)
            {
                // Clear removes the explorer from the root GUI without disposing it.
                GUIStack.RootGUI.Controls.Clear();

                __Project.Close();
                __Project = null;

                System.GC.Collect();
            }

            log.Debug("关闭完成");
        }

        public void Dispose()
        {
            CloseProject();
            GUIStack = null;
            AppSession = null;
        }
    }
}
