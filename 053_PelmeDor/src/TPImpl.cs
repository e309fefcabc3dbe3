/*
 * Represents one open project. On Open it links the explorer to the agent manager and walks the
 * host's project through COM, handing each resource to the factory registered for its processor
 * type and storing the result as an agent. AddTR, DeleteTR and SwitchTR keep the agent manager and
 * the explorer in step as resources appear, go or change, each ending with a RenderUI. The agents
 * can be enumerated through the manager, and Close releases the explorer, disposes the manager and
 * drops the shared references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor
{
    [AppUI(Name = "TP", Type = typeof(ITP))]
    public class TPImpl : ITP, IEnumerable<ITRAgent>, IEnumerable
    {
        #region 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        [AppResource]
        public IAppSession AppSession;

        [AppResource("TRFactoryManager")]
        public ITRFactoryManager TRFactoryManager;
        [AppResource("TRAgentManager")]
        public ITRAgentManager TRAgentManager;

        [AppResource("MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        [AppResource("TPExplorer")]
        public TPExplorer TPExplorer;

        private string __ProjectPath;
        private string __ProjectName;
        private string __ProjectDataPath;

        public string ProjectPath { get { return __ProjectPath; } set { __ProjectPath = value; } }
        public string ProjectName { get { return __ProjectName; } set { __ProjectName = value; } }
        public string ProjectDataPath { get { return __ProjectDataPath; } set { __ProjectDataPath = value; } }
        public System.Windows.Forms.Control GetExplorer()
        {
            return TPExplorer;
        }
        /// <summary>
        /// Creates and registers an agent for one resource, then re-renders the explorer with that
        /// resource selected. The factory is chosen by ProcessorType; an unknown type or a null
        /// instance adds nothing, but the explorer still re-renders with the new names as its hint.
        /// </summary>
        public void AddTR(JToken param)
        {
            log.Debug("添加资源...");

            string Configuration = param.Value<String>("Configuration");
            string ConfigurationPath = param.Value<String>("ConfigurationPath");
            string PlcType = param.Value<String>("PlcType");
            string Resource = param.Value<String>("Resource");
            string ResourcePath = param.Value<String>("ResourcePath");
            string ProcessorType = param.Value<String>("ProcessorType");
            string Action = param.Value<String>("Action");

            ITRFactory factory = TRFactoryManager.GetFactory(ProcessorType);
            if (factory != null)
            {
                // Only the seven known fields are copied into a new object for the factory, while
                // AddInstance receives the caller's original param.
                JToken p = new JObject();
                p["Configuration"] = Configuration;
                p["ConfigurationPath"] = ConfigurationPath;
                p["PlcType"] = PlcType;
                p["Resource"] = Resource;
                p["ResourcePath"] = ResourcePath;
                p["ProcessorType"] = ProcessorType;
                p["Action"] = Action;
                ITRInstance trInstance = factory.Generate(p);
                if (trInstance != null)
                {
                    TRAgentManager.AddInstance(param, trInstance);
                }
            }

            // Passed through Tag so that RenderUI selects this configuration and resource instead
            // of the first ones.
            JToken selection = new JObject();
            selection["Configuration"] = Configuration;
            selection["Resource"] = Resource;
            TPExplorer.Tag = selection;
            TPExplorer.RenderUI();

            log.Debug("添加完成");
        }

        /// <summary>
        /// Order matters: the explorer first drops the resource's control if it is shown, then the
        /// agent is removed from the manager and closed, and finally the explorer re-renders with
        /// no hint, falling back to the first remaining entries.
        /// </summary>
        public void DeleteTR(JToken param)
        {
            log.Debug("删除资源...");

            TPExplorer.DeleteTR(param);

            ITRAgent agent = TRAgentManager.RemoveAgent(param);
            if (agent != null)
            {
                agent.Close();
            }

            TPExplorer.Tag = null;
            TPExplorer.RenderUI();

            log.Debug("删除完成");
        }

        /// <summary>
        /// A changed resource keeps its handler while its name and processor type stay the same; a
        /// renamed resource or a different type (which needs a different factory) has its old
        /// handler torn down and rebuilt.
        /// </summary>
        public void SwitchTR(JToken param)
        {
            log.Debug("切换资源...");

            string Configuration = param.Value<String>("Configuration");
            string Resource = param.Value<String>("Resource");
            string ProcessorType = param.Value<String>("ProcessorType");

            // A renamed resource's agent still stands under its old name ("OldResource").
            JToken p = new JObject();
            p["Configuration"] = Configuration;
            p["Resource"] = param.Value<String>("OldResource") ?? Resource;

            ITRAgent agent = TRAgentManager.GetAgent(p);
            if (agent != null)
            {
                string processorType = agent.ProcessorType;
                // When both match, nothing is done, so an edit that keeps the name and type leaves
                // the agent and the display as they are. Example: OldResource R1 and Resource R2
                // of the same type find the agent under R1; the names differ, so the R1 entry is
                // removed and closed and AddTR builds one for R2.
                if (processorType != ProcessorType || agent.Resource != Resource)
                {
                    // The delete key uses the agent's stored name, which after a rename is the old
                    // one.
                    JToken dp = new JObject();
                    dp["Configuration"] = Configuration;
                    dp["Resource"] = agent.Resource;
                    TPExplorer.DeleteTR(dp);
                    TRAgentManager.RemoveAgent(dp);
                    agent.Close();
                    AddTR(param);
                }
            }
            else
            {
                // No agent under the old or the current name means the resource was never loaded,
                // so it is added as new.
                AddTR(param);
            }

            log.Debug("切换完成");
        }

        /// <summary>
        /// Looks an agent up through the manager with the caller's key, as the explorer does with a
        /// Configuration and Resource pair.
        /// </summary>
        public ITRAgent GetTR(JToken param)
        {
            return TRAgentManager.GetAgent(param);
        }

        /// <summary>
        /// TRAgentManager, TPExplorer, MULTIPROG and TRFactoryManager must be set before Open; the
        /// explorer gets its parent before LoadResources renders it.
        /// </summary>
        public void Open()
        {
            //关联
            TPExplorer.AppParent = TRAgentManager;

            LoadResources();
        }

        public void Close()
        {
            if (TPExplorer != null)
            {
                TPExplorer.CloseUI();
            }
            
            // The agent manager is this project's own: disposing it closes every agent.
            // After Close these are null, so any later AddTR, SwitchTR or enumeration will throw;
            // callers must not reuse this instance.
            TRAgentManager.Dispose();
            TRAgentManager = null;
            TRFactoryManager = null;
            MULTIPROG = null;
        }

        /// <summary>
        /// Both enumerators come from the agent manager, so iterating a TPImpl walks its agents.
        /// </summary>
        public IEnumerator<ITRAgent> GetEnumerator()
        {
            return TRAgentManager.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return TRAgentManager.GetEnumerator();
        }
        #region private
        /// <summary>
        /// Releases the runtime callable wrapper of a COM object and ignores any other value; it is
        /// called once the object's data has been copied into strings.
        /// </summary>
        private void Free(object param)
        {
            if (Marshal.IsComObject(param)) { Marshal.ReleaseComObject(param); }
        }

        private void LoadResources()
        {
            // The host's COM collections are indexed from 1, hence Item(i + 1) and Item(j + 1);
            // each level is read, its children are handled, and then it is released, innermost
            // first.
            SYRITIALib.Project project = MULTIPROG.ActiveProject;
            if (project != null)
            {
                SYRITIALib.Hardware hardware = project.Hardware;
                if (hardware != null)
                {
                    SYRITIALib.Configurations configurations = hardware.Configurations;
                    if (configurations != null)
                    {
                        int configurationCount = configurations.Count;
                        if (configurationCount > 0)
                        {
                            for (int i = 0; i < configurationCount; i++)
                            {
                                SYRITIALib.Configuration configuration = configurations.Item((i + 1));
                                SYRITIALib.Resources resources = configuration.Resources;
                                if (resources != null)
                                {
                                    int resourceCount = resources.Count;
                                    if (resourceCount > 0)
                                    {
                                        for (int j = 0; j < resourceCount; j++)
                                        {
                                            SYRITIALib.Resource resource = resources.Item(j + 1);

                                            string Configuration = configuration.Name;
                                            string ConfigurationPath = configuration.Path;
                                            string PlcType = configuration.PlcType;
                                            string Resource = resource.Name;
                                            string ResourcePath = resource.Path;
                                            string ProcessorType = resource.ProcessorType;

                                            JToken p = new JObject();
                                            p["Configuration"] = Configuration;
                                            p["ConfigurationPath"] = ConfigurationPath;
                                            p["PlcType"] = PlcType;
                                            p["Resource"] = Resource;
                                            p["ProcessorType"] = ProcessorType;
                                            p["ResourcePath"] = ResourcePath;
                                            // Tagged "Open" for resources loaded with the project,
                                            // whereas the structure observer sends "Add", "Switch"
                                            // or "Delete".
                                            p["Action"] = "Open";

                                            ITRFactory factory = TRFactoryManager.GetFactory(ProcessorType);
                                            if (factory != null)
                                            {
                                                ITRInstance trInstance = factory.Generate(p);
                                                if (trInstance != null)
                                                {
                                                    TRAgentManager.AddInstance(p, trInstance);
                                                }
                                            }

                                            Free(resource);
                                        }
                                    }
                                    Free(resources);
                                }

                                Free(configuration);
                            }
                        }

                        Free(configurations);
                    }

                    Free(hardware);
                }

                Free(project);
            }

            // Rendering with no hint selects the first configuration and resource that were found.
            TPExplorer.Tag = null;
            TPExplorer.RenderUI();
        }
        #endregion
    }
}
