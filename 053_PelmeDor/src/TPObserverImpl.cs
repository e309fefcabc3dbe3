/*
 * Listens to the host application's project open and close events and passes them to the project
 * manager. A completed open becomes OpenProject with paths derived from the file name, and an
 * imminent close becomes CloseProject. Advise registers this object and stores the handle that
 * Unadvise needs later.
 */
using System.IO;
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor
{
    [AppConfig(Name = "TPObserver", Type = typeof(ITPObserver))]
    public class TPObserverImpl : ITPObserver, SYRITIALib.ISyritiaProjectObserver2, ITO
    {
        private int __Handle;
        [AppResource("MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;
        [AppResource("TPManager")]
        public ITPManager ProjectManager;

        public int Handle { get { return __Handle; } set { __Handle = value; } }

        public void BeforeProjectOpen(string Name, ref bool Cancel)
        {
        }

        public void AfterProjectOpen(string Name)
        {
        }

        public void BeforeProjectClose(string Name, ref bool Cancel)
        {
            ProjectManager.CloseProject();
        }

        public void AfterProjectClose(string Name)
        {
        }

        /// <summary>
        /// Name is the project file path; for example X\Y\Demo.ext gives ProjectPath X\Y,
        /// ProjectName Demo and ProjectDataPath X\Y\Demo.
        /// </summary>
        public void ProjectOpenComplete(string Name)
        {
            string ProjectPath = Directory.GetParent(Name).FullName;
            string ProjectName = Path.GetFileNameWithoutExtension(Name);
            string ProjectDataPath = Path.Combine(ProjectPath, ProjectName);

            JToken p = new JObject();
            p["ProjectPath"] = ProjectPath;
            p["ProjectName"] = ProjectName;
            p["ProjectDataPath"] = ProjectDataPath;

            ProjectManager.OpenProject(p);
        }

        public void Advise()
        {
            Handle = MULTIPROG.Application.AdviseProjectObserver2(this);
        }

        /// <summary>
        /// Must follow Advise, since it unregisters by the stored handle; after that the shared
        /// references are dropped.
        /// </summary>
        public void Unadvise()
        {
            MULTIPROG.Application.UnadviseProjectObserver2(Handle);

            MULTIPROG = null;
            ProjectManager = null;
        }
    }
}
