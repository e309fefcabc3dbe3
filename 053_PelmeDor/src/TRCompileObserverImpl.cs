/*
 * Compile callback for resources. From the object being compiled it walks up to its configuration
 * and reports the step to the MULTIPROG logger. It then finds the matching agent in the current
 * project and hands the call to that agent's compile agent. AppResource injects MULTIPROG, Logger,
 * ProjectManager and LanguageHelper by name, and Unadvise clears most of them.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin;

//TRCompileObserver
namespace PelmeDor
{
    [AppConfig(Name = "TRCompileObserver", Type = typeof(ITRCompileObserver))]
    public class TRCompileObserverImpl : ITRCompileObserver
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Stored and returned only; nothing in this class reads it.
        /// </summary>
        private int __Handle;

        [AppResource("MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        [AppResource("MULTIPROGLogger")]
        public IMULTIPROGLogger Logger;

        [AppResource("TPManager")]
        public ITPManager ProjectManager;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        public int Handle
        {
            get { return __Handle; }
            set { __Handle = value; }
        }

        public void OnCompile(object Object, SyritiaCompileType CompileType, ref bool Errors)
        {
            log.Debug("编译资源...");
            // Objects other than a Resource are skipped, and Errors is left unchanged.
            Resource resource = Object as Resource;
            if(resource != null)
            {
                string trCategory = resource.Name;
                Resources resources = resource.Parent;
                if(resources != null)
                {
                    Configuration configuration = resources.Parent;
                    if(configuration != null)
                    {
                        string configurationName = configuration.Name;
                        // The translated text is used as a format string, with {0} as the
                        // configuration name and {1} as the resource name.
                        string MSG_1 =  LanguageHelper.Translate("${Frame.Observer.CompilingResource}");
                        string MSG_2 = string.Format(MSG_1, configurationName, trCategory);
                        Logger.Build(MSG_2);
                        log.Debug("获取项目代理");
                        ITP TP = this.ProjectManager.Project;
                        if (TP != null)
                        {
                            log.Debug("获取资源代理");
                            // These keys match the ones TRAgentManagerImpl reads, and the
                            // resource's Name serves as the resource key.
                            JToken param = new JObject();
                            param["Configuration"] = configurationName;
                            param["Resource"] = trCategory;
                            ITRAgent TRAgent = TP.GetTR(param);
                            if (TRAgent != null)
                            {
                                ITRCompileAgent CompileHelper = TRAgent.CompileAgent;
                                if (CompileHelper != null)
                                {
                                    // A throwing compile agent is logged and turned into Errors =
                                    // true, so the failure reaches the caller as a flag rather
                                    // than escaping the callback.
                                    try
                                    {
                                        CompileHelper.OnCompile(Object, CompileType, ref Errors);
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Error(ex, "编译资源[{0}:{1}:{2}]时发生错误",
                                            configurationName, trCategory, TRAgent.Category);
                                        Errors = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            log.Warn("无法获取项目代理");
                        }
                        // Releases the configuration, then the resources collection, both reached
                        // through Parent. The Object passed in is not released here.
                        Free(configuration);
                    }
                    Free(resources);
                }
            }
            log.Debug("编译完成");
        }

        public void Advise()
        {
            
        }

        public void Unadvise()
        {
            // LanguageHelper is left set.
            this.ProjectManager = null;
            this.Logger = null;
            this.MULTIPROG = null;
        }

        private void Free(object param)
        {
            // Only runtime callable wrappers are released; other objects are ignored.
            if (System.Runtime.InteropServices.Marshal.IsComObject(param)) { System.Runtime.InteropServices.Marshal.ReleaseComObject(param); }
        }
    }
}
