/*
 * Watches variable edits in the MULTIPROG application and forwards selected ones to the variable
 * observer of a matching device. Advise registers this object for resource and configuration
 * objects and stores the returned handle, which Unadvise later passes back. Advise and the lookup
 * paths depend on MULTIPROG and ProjectManager being assigned beforehand. For a global variable
 * whose attribute 1533 is a nonempty string, the before-insert, after-insert, before-change,
 * before-delete and before-move handlers find a configuration and resource name. They then look up
 * the device through the project and pass the event on to that device's observer. Most handlers
 * end by releasing COM wrappers through Free.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor
{
    [AppConfig(Name = "TRVariableObserver", Type = typeof(ITRVariableObserver))]
    public class TRVariableObserverImpl : ITRVariableObserver, ISyritiaVariableObserver2, ITO
    {
        #region フィールド変数
        /// <summary>
        /// Records exceptions thrown by the forwarded observers.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Registration handle from AdviseVariableObserver2; Unadvise passes it back to end the
        /// registration.
        /// </summary>
        private int __Handle;

        /// <summary>
        /// Advise, Unadvise, BeforeInsert and the first name lookup dereference this field without
        /// a null check.
        /// </summary>
        [AppResource("MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;

        /// <summary>
        /// Used only by GetVariableObserver to reach the current project.
        /// </summary>
        [AppResource("TPManager")]
        public ITPManager ProjectManager;
        #endregion

        #region プロパティ
        public int Handle { get => __Handle; set => __Handle = value; }
        #endregion

        #region コンストラクタ
        public TRVariableObserverImpl() { }
        #endregion

        #region メソッド
        /// <summary>
        /// 挿入前
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="Variable"></param>
        /// <param name="Cancel"></param>
        public void BeforeInsert(SyritiaObjectType ObjectType, ref Variable Variable, ref bool Cancel)
        {
            // Only global variables are forwarded. For any other block type the call returns
            // without action and leaves Cancel as the host passed it.
            if (Variable.BlockType == SyritiaVariableBlockType.syritiaVarBlockVarGlobal)
            {
                // The as cast turns a non-string attribute value into null, so it is treated like
                // a missing value and the variable is ignored.
                string tagName = Variable.GetAttribute(1533) as string;

                if (tagName != null && tagName.Length > 0)
                {
                    // BeforeInsert forwards only when IsExpress is true. It takes the names from
                    // the active project's first configuration and resource rather than from the
                    // variable's own parents.
                    if (MULTIPROG.IsExpress)
                    {
                        string configurationName = null;
                        string resourceName = null;

                        GetConfigurationAndResourceName(out configurationName, out resourceName);

                        if (configurationName != null && configurationName.Length > 0
                            && resourceName != null && resourceName.Length > 0)
                        {
                            ISyritiaVariableObserver2 variableObserver = GetVariableObserver(configurationName, resourceName);

                            if (variableObserver != null)
                            {
                                try
                                {
                                    // Cancel is passed by reference, so the device's observer can
                                    // set it to stop the insert. An exception from that observer
                                    // is logged and not rethrown. The try covers only this call,
                                    // not the lookups above it.
                                    variableObserver.BeforeInsert(ObjectType, ref Variable, ref Cancel);
                                }
                                catch (Exception ex)
                                {
                                    log.Error(ex);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 挿入後
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="Variable"></param>
        public void AfterInsert(SyritiaObjectType ObjectType, ref Variable Variable)
        {
            if (Variable.BlockType == SyritiaVariableBlockType.syritiaVarBlockVarGlobal)
            {
                string tagName = Variable.GetAttribute(1533) as string;

                if (tagName != null && tagName.Length > 0)
                {
                    string configurationName = null;
                    string resourceName = null;

                    // After the insert the variable sits in a variable list, so its names come
                    // from its own parent chain. This handler does not check IsExpress and does
                    // not release the variable.
                    GetConfigurationAndResourceName(ref Variable, out configurationName, out resourceName);

                    if (configurationName != null && configurationName.Length > 0
                        && resourceName != null && resourceName.Length > 0)
                    {
                        ISyritiaVariableObserver2 variableObserver = GetVariableObserver(configurationName, resourceName);

                        if (variableObserver != null)
                        {
                            try
                            {
                                variableObserver.AfterInsert(ObjectType, ref Variable);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新前
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="OldVariable"></param>
        /// <param name="NewVariable"></param>
        /// <param name="Cancel"></param>
        public void BeforeChange(SyritiaObjectType ObjectType, Variable OldVariable, ref Variable NewVariable, ref bool Cancel)
        {
            if (OldVariable.BlockType == SyritiaVariableBlockType.syritiaVarBlockVarGlobal)
            {
                string tagName = OldVariable.GetAttribute(1533) as string;

                if (tagName != null && tagName.Length > 0)
                {
                    string configurationName = null;
                    string resourceName = null;

                    // Names come from the old variable, so the event goes to the device of the
                    // resource the variable belonged to before the change.
                    GetConfigurationAndResourceName(ref OldVariable, out configurationName, out resourceName);

                    if (configurationName != null && configurationName.Length > 0
                        && resourceName != null && resourceName.Length > 0)
                    {
                        ISyritiaVariableObserver2 variableObserver = GetVariableObserver(configurationName, resourceName);

                        if (variableObserver != null)
                        {
                            try
                            {
                                variableObserver.BeforeChange(ObjectType, OldVariable, ref NewVariable, ref Cancel);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex);
                            }
                        }
                    }
                }
            }

            // Released after forwarding, so the device's observer still gets a usable wrapper.
            // From here on OldVariable must not be used from .NET code. NewVariable is not
            // released.
            Free(OldVariable);
        }

        /// <summary>
        /// 更新後
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="OldVariable"></param>
        /// <param name="NewVariable"></param>
        public void AfterChange(SyritiaObjectType ObjectType, Variable OldVariable, ref Variable NewVariable)
        {
            // Nothing is forwarded after a change; this handler only releases the old variable's
            // wrapper.
            Free(OldVariable);
        }

        /// <summary>
        /// 削除前
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="Variable"></param>
        /// <param name="Cancel"></param>
        public void BeforeDelete(SyritiaObjectType ObjectType, Variable Variable, ref bool Cancel)
        {
            if (Variable.BlockType == SyritiaVariableBlockType.syritiaVarBlockVarGlobal)
            {
                string tagName = Variable.GetAttribute(1533) as string;

                if (tagName != null && tagName.Length > 0)
                {
                    string configurationName = null;
                    string resourceName = null;

                    GetConfigurationAndResourceName(ref Variable, out configurationName, out resourceName);

                    if (configurationName != null && configurationName.Length > 0
                        && resourceName != null && resourceName.Length > 0)
                    {
                        ISyritiaVariableObserver2 variableObserver = GetVariableObserver(configurationName, resourceName);

                        if (variableObserver != null)
                        {
                            try
                            {
                                variableObserver.BeforeDelete(ObjectType, Variable, ref Cancel);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex);
                            }
                        }
                    }
                }
            }

            // The release sits outside every condition, so it runs whether or not the event was
            // forwarded.
            Free(Variable);
        }

        /// <summary>
        /// 削除後
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="Variable"></param>
        public void AfterDelete(SyritiaObjectType ObjectType, Variable Variable)
        {
            Free(Variable);
        }

        /// <summary>
        /// 移動前
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="OldVariable"></param>
        /// <param name="NewVariableGroup"></param>
        /// <param name="Cancel"></param>
        public void BeforeMove(SyritiaObjectType ObjectType, Variable OldVariable, VariableGroup NewVariableGroup, ref bool Cancel)
        {
            if (OldVariable.BlockType == SyritiaVariableBlockType.syritiaVarBlockVarGlobal)
            {
                string tagName = OldVariable.GetAttribute(1533) as string;

                if (tagName != null && tagName.Length > 0)
                {
                    string configurationName = null;
                    string resourceName = null;

                    GetConfigurationAndResourceName(ref OldVariable, out configurationName, out resourceName);

                    if (configurationName != null && configurationName.Length > 0
                        && resourceName != null && resourceName.Length > 0)
                    {
                        ISyritiaVariableObserver2 variableObserver = GetVariableObserver(configurationName, resourceName);

                        if (variableObserver != null)
                        {
                            try
                            {
                                // The device's observer can set Cancel to block the move.
                                // Exceptions here are logged at Debug level, while the other
                                // handlers use Error.
                                variableObserver.BeforeMove(ObjectType, OldVariable, NewVariableGroup, ref Cancel);
                            }
                            catch (Exception ex)
                            {
                                log.Debug(ex);
                            }
                        }
                    }
                }
            }

            Free(OldVariable);
            // The target group is released along with the old variable, after the device's
            // observer has used both.
            Free(NewVariableGroup);
        }

        /// <summary>
        /// 移動後
        /// </summary>
        /// <param name="ObjectType"></param>
        /// <param name="NewVariable"></param>
        /// <param name="OldVariableGroup"></param>
        public void AfterMove(SyritiaObjectType ObjectType, Variable NewVariable, VariableGroup OldVariableGroup)
        {
            // No forwarding happens after a move; the handler only releases both wrappers.
            Free(NewVariable);
            Free(OldVariableGroup);
        }

        /// <summary>
        /// Error code changes are ignored, and the variable is not released.
        /// </summary>
        public void OnErrorCodeChanged(SyritiaObjectType ObjectType, ref Variable Variable) { }

        /// <summary>
        /// 監視開始
        /// </summary>
        public void Advise()
        {
            // Registration covers resource and configuration object types, passed as an object
            // array by reference.
            object[] objectTypes = new object[]
            {
                SyritiaObjectType.syritiaOtResource,
                SyritiaObjectType.syritiaOtConfiguration
            };

            // The returned handle is kept for Unadvise.
            Handle = MULTIPROG.Application.AdviseVariableObserver2(
                this,
                15,
                ref objectTypes
            );
        }

        /// <summary>
        /// 監視終了
        /// </summary>
        public void Unadvise()
        {
            // Ends the registration before dropping both references. After this, Advise and any
            // handler that reaches a lookup would hit null fields until they are assigned again.
            MULTIPROG.Application.UnadviseVariableObserver2(Handle);
            MULTIPROG = null;
            ProjectManager = null;
        }

        /// <summary>
        /// Objects that are not COM wrappers are left alone. For a wrapper, ReleaseComObject
        /// decrements the wrapper's reference count.
        /// </summary>
        private void Free(object param)
        {
            // Frees the RCW
            if (System.Runtime.InteropServices.Marshal.IsComObject(param)) { System.Runtime.InteropServices.Marshal.ReleaseComObject(param); }
        }

        /// <summary>
        /// 変数監視オブジェクトの取得
        /// </summary>
        /// <param name="configuration"></param>
        /// <param name="resource"></param>
        /// <returns></returns>
        private ISyritiaVariableObserver2 GetVariableObserver(string configuration, string resource)
        {
            // Returns null when the project has no agent for the pair or the agent has no device.
            // Callers then skip forwarding.
            ISyritiaVariableObserver2 variableObserver = null;

            ITP tp = ProjectManager.Project;

            // The lookup key is a JSON object with Configuration and Resource properties, for
            // example {"Configuration":"C1","Resource":"R1"} for a variable in resource R1 of
            // configuration C1.
            JToken jToken = new JObject();
            jToken["Configuration"] = configuration;
            jToken["Resource"] = resource;

            ITRAgent trAgent = tp.GetTR(jToken);
            if (trAgent != null)
            {
                ITCD tcd = trAgent.GetDevice();
                if (tcd != null)
                {
                    variableObserver = tcd.VariableObserver;
                }
            }

            return variableObserver;
        }

        /// <summary>
        /// Used only by BeforeInsert. Both names stay null unless the active project has at least
        /// one configuration with at least one resource. In that case the names of Item(1) of each
        /// collection are returned.
        /// </summary>
        private void GetConfigurationAndResourceName(out string configurationName, out string resourceName)
        {
            configurationName = null;
            resourceName = null;

            Project project = MULTIPROG.ActiveProject;
            if (project != null)
            {
                Hardware hardware = project.Hardware;
                if (hardware != null)
                {
                    Configurations configurations = hardware.Configurations;
                    if (configurations != null)
                    {
                        int configurationCount = configurations.Count;
                        if (configurationCount > 0)
                        {
                            Configuration configuration = configurations.Item(1);

                            Resources resources = configuration.Resources;
                            if (resources != null)
                            {
                                int resourceCount = resources.Count;
                                if (resourceCount > 0)
                                {
                                    SYRITIALib.Resource resource = resources.Item(1);

                                    configurationName = configuration.Name;
                                    resourceName = resource.Name;

                                    // Each COM object fetched along the path is released innermost
                                    // first, after its name has been copied.
                                    Free(resource);
                                }

                                Free(resources);
                            }

                            Free(configuration);
                        }

                        Free(configurations);
                    }

                    Free(hardware);
                }

                Free(project);
            }
        }

        /// <summary>
        /// Walks up from the variable: its variable list, the list's owner, and, when that owner is
        /// a Resource, the Resources collection and its Configuration. For a variable in resource
        /// R1 of configuration C1 this yields C1 and R1.
        /// </summary>
        private void GetConfigurationAndResourceName(ref Variable variable, out string configurationName, out string resourceName)
        {
            configurationName = null;
            resourceName = null;

            Variables variables = variable.Parent;
            if (variables != null)
            {
                object parent = variables.Parent;
                if (parent != null)
                {
                    // A variable list that does not belong to a resource, e.g. a configuration's
                    // global variables, leaves both names null and nothing is routed.
                    Resource resource = parent as Resource;
                    resourceName = resource?.Name;

                    Resources resources = resource?.Parent;
                    if (resources != null)
                    {
                        Configuration configuration = resources.Parent;
                        if (configuration != null)
                        {
                            configurationName = configuration.Name;

                            Free(configuration);
                        }

                        Free(resources);
                    }

                    // resource refers to the same object as parent, so releasing parent covers
                    // both. The wrappers are released innermost first.
                    Free(parent);
                }

                Free(variables);
            }
        }
        #endregion
    }
}
