/*
 * Receives project-level compile notifications from the host and hands each resource of the
 * project to TRCompileObserver. OnCompile walks Project, Hardware, Configurations and Resources,
 * sharing one ref Errors flag across all resource calls and stopping at the first resource that
 * leaves it true. Every COM object fetched on the way, and the incoming Object itself, is released
 * once it is no longer needed. Advise stores the handle that Unadvise later passes back to the
 * host.
 */
using SYRITIALib;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using NLog;
using System.Runtime.InteropServices;

namespace PelmeDor
{
    [AppConfig(Name = "TPCompileObserver"
              ,Type = typeof(ITPCompileObserver))]
    public class TPCompileObserverImpl : ITPCompileObserver, ISyritiaCompileExtension, ITO
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Registration handle from AdviseCompileExtension; zero until Advise runs.
        /// </summary>
        private int __Handle;
        public int Handle
        {
            get
            {
                return __Handle;
            }
            set
            {
                __Handle = value;
            }
        }

        [AppResource("MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        [AppResource("TRCompileObserver")]
        public ITRCompileObserver TRCompileObserver;

        public void OnCompile(object Object
                             ,SyritiaCompileType CompileType
                             ,ref bool Errors)
        {
            log.Debug("编译项目...");

            // An object that is not a Project skips the walk but is still released below.
            Project project = Object as Project;

            if (project != null)
            {
                Hardware hardware = project.Hardware;
                if (hardware != null)
                {
                    Configurations configurations = hardware.Configurations;
                    if (configurations != null)
                    {
                        int configCount = configurations.Count;
                        if (configCount > 0)
                        {
                            for (int i = 0; i < configCount; i++)
                            {
                                // Host collections are one-based, so i = 0 fetches Item(1) and i =
                                // configCount - 1 fetches the last configuration.
                                Configuration configuration = configurations.Item(i + 1);
                                Resources resources = configuration.Resources;
                                if (resources != null)
                                {
                                    int resCount = resources.Count;
                                    if (resCount > 0)
                                    {
                                        for (int j = 0; j < resCount; j++)
                                        {
                                            Resource resource = resources.Item(j + 1);
                                            TRCompileObserver.OnCompile(resource
                                                                       ,CompileType
                                                                       ,ref Errors);
                                            Free(resource);
                                            // This break leaves only the resource loop; the check
                                            // after the configuration is released then leaves the
                                            // outer loop. With two configurations of three
                                            // resources each and an error on the second resource
                                            // of the first, only resources (1,1) and (1,2) are
                                            // compiled.
                                            if (Errors) { break; }
                                        }
                                    }

                                    Free(resources);
                                }

                                Free(configuration);
                                if (Errors) { break; }
                            }
                        }

                        Free(configurations);
                    }

                    Free(hardware);
                }
            }

            Free(Object);

            log.Debug("编译完成");
        }

        public void Advise()
        {
            // Registers for project objects only, so resource-level work reaches TRCompileObserver
            // solely through the walk in OnCompile.
            Handle = MULTIPROG.Application.AdviseCompileExtension(this
                                                                  ,SyritiaObjectType.syritiaOtProject);
        }

        public void Unadvise()
        {
            MULTIPROG.Application.UnadviseCompileExtension(Handle);

            // Unadvising the chained resource observer here lets TObManagerImpl stop both by
            // unadvising this one.
            if (TRCompileObserver != null)
            {
                TRCompileObserver.Unadvise();
                TRCompileObserver = null;
            }

            MULTIPROG = null;
        }

        private void Free(object param)
        {
            if (Marshal.IsComObject(param)) { Marshal.ReleaseComObject(param); }
        }
    }
}
