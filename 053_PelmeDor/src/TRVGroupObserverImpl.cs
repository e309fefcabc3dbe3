/*
 * Receives variable group insert, delete and change notifications from the host and forwards
 * BeforeInsert, AfterInsert, BeforeDelete and BeforeChange to the variable group observer of the
 * device that owns the affected configuration and resource. In express mode the target is always
 * the first resource of the first configuration of the active project. Otherwise the names come
 * from walking up from the group through VariableGroups, Variables, Resource, Resources and
 * Configuration, and BeforeInsert is not forwarded. GetVariableGroupObserver turns the two names
 * into a device observer through the open project, and any exception from that observer is logged
 * rather than passed to the host. Each COM object fetched along the way is released, and the
 * groups handed to delete and change events are released on return.
 */
using SYRITIALib;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Runtime.InteropServices;

namespace PelmeDor
{
    [AppConfig(Name = "TRVGroupObserver"
              ,Type = typeof(ITRVGroupObserver))]
    public class TRVGroupObserverImpl : ITRVGroupObserver, ISyritiaVariableGroupObserver, ITO
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Registration handle from AdviseVariableGroupObserver, passed back by Unadvise.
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

        /// <summary>
        /// Read by GetVariableGroupObserver through ProjectManager.Project, so a project must have
        /// been opened through OpenProject before any event is forwarded.
        /// </summary>
        [AppResource("TPManager")]
        public ITPManager ProjectManager;

        /// <summary>
        /// Only express mode forwards this event; otherwise it returns with VariableGroup and
        /// Cancel as the host passed them.
        /// </summary>
        public void BeforeInsert(SyritiaObjectType ObjectType
                                ,ref VariableGroup VariableGroup
                                ,ref bool Cancel)
        {
            if (MULTIPROG.IsExpress)
            {
                string configuration = null;
                string resource = null;

                GetConfigurationAndResourceName(out configuration
                                               ,out resource);

                // A project with no configuration, or a first configuration without resources,
                // leaves both names null, and nothing is forwarded.
                if (configuration != null && configuration.Length > 0
                && resource != null && resource.Length > 0)
                {
                    ISyritiaVariableGroupObserver iovg = GetVariableGroupObserver(configuration
                                                                             ,resource);

                    // A null observer means no agent or device matched these names, and the event
                    // goes no further.
                    if (iovg != null)
                    {
                        try
                        {
                            // Both ref arguments go straight through, so the device observer can
                            // replace the group or set Cancel for the host.
                            iovg.BeforeInsert(ObjectType
                                             ,ref VariableGroup
                                             ,ref Cancel);
                        }
                        catch (System.Exception ex)
                        {
                            // The exception is logged and swallowed, so a failing device observer
                            // never raises into the host's callback.
                            log.Error(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike BeforeInsert, this event is also routed outside express mode, using the new
        /// group's own position in the project tree.
        /// </summary>
        public void AfterInsert(SyritiaObjectType ObjectType
                               ,ref VariableGroup VariableGroup)
        {
            // IsExpress picks the routing: the project's first configuration and resource, or the
            // group's own ancestors.
            if (MULTIPROG.IsExpress)
            {
                string configuration = null;
                string resource = null;

                GetConfigurationAndResourceName(out configuration
                                               ,out resource);

                if (configuration != null && configuration.Length > 0
                && resource != null && resource.Length > 0)
                {
                    ISyritiaVariableGroupObserver iovg = GetVariableGroupObserver(configuration
                                                                             ,resource);

                    if (iovg != null)
                    {
                        try
                        {
                            iovg.AfterInsert(ObjectType
                                            ,ref VariableGroup);
                        }
                        catch (System.Exception ex)
                        {
                            log.Error(ex);
                        }
                    }
                }
            }
            else
            {
                // Each step up must succeed, from the group to VariableGroups, then Variables,
                // Resource, Resources and finally Configuration.
                VariableGroups parent = VariableGroup.Parent;
                if (parent != null)
                {
                    // A parent of a different type, e.g. a group that is not under a resource,
                    // yields null and nothing is routed.
                    Variables r4 = parent.Parent as Variables;
                    if (r4 != null)
                    {
                        Resource r3 = r4.Parent as Resource;
                        if (r3 != null)
                        {
                            Resources r2 = r3.Parent;
                            if (r2 != null)
                            {
                                Configuration r1 = r2.Parent;
                                if (r1 != null)
                                {
                                    // For a group under resource "R2" of configuration "C1", the
                                    // names are "C1" and "R2", so each resource's groups reach
                                    // that resource's own device, whereas express mode always uses
                                    // the first pair.
                                    string configuration = r1.Name;
                                    string resource = r3.Name;

                                    ISyritiaVariableGroupObserver iovg = GetVariableGroupObserver(configuration
                                                                                             ,resource);

                                    if (iovg != null)
                                    {
                                        try
                                        {
                                            iovg.AfterInsert(ObjectType
                                                            ,ref VariableGroup);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            log.Error(ex);
                                        }
                                    }

                                    // Ancestors are released from the configuration back down to
                                    // the VariableGroups collection as the nesting unwinds, each
                                    // after the names have been read.
                                    Free(r1);
                                }

                                Free(r2);
                            }

                            Free(r3);
                        }

                        Free(r4);
                    }

                    Free(parent);
                }
            }
        }

        /// <summary>
        /// Routed like AfterInsert in both modes, with the group passed by value; the group is
        /// released after forwarding, so the device observer must not keep it.
        /// </summary>
        public void BeforeDelete(SyritiaObjectType ObjectType
                                ,VariableGroup VariableGroup
                                ,ref bool Cancel)
        {
            if (MULTIPROG.IsExpress)
            {
                string configuration = null;
                string resource = null;

                GetConfigurationAndResourceName(out configuration
                                               ,out resource);

                if (configuration != null && configuration.Length > 0
                && resource != null && resource.Length > 0)
                {
                    ISyritiaVariableGroupObserver iovg = GetVariableGroupObserver(configuration
                                                                             ,resource);

                    if (iovg != null)
                    {
                        try
                        {
                            iovg.BeforeDelete(ObjectType
                                             ,VariableGroup
                                             ,ref Cancel);
                        }
                        catch (System.Exception ex)
                        {
                            log.Error(ex);
                        }
                    }
                }
            }
            else
            {
                VariableGroups parent = VariableGroup.Parent;
                if (parent != null)
                {
                    // Same upward walk as in AfterInsert.
                    Variables r3 = parent.Parent as Variables;
                    if (r3 != null)
                    {
                        Resource r2 = r3.Parent as Resource;
                        if (r2 != null)
                        {
                            Resources r1 = r2.Parent;
                            if (r1 != null)
                            {
                                Configuration r = r1.Parent;
                                if (r != null)
                                {
                                    string configuration = r.Name;
                                    string resource = r2.Name;

                                    ISyritiaVariableGroupObserver iovg = GetVariableGroupObserver(configuration
                                                                                             ,resource);

                                    if (iovg != null)
                                    {
                                        try
                                        {
                                            iovg.BeforeDelete(ObjectType
                                                             ,VariableGroup
                                                             ,ref Cancel);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            log.Error(ex);
                                        }
                                    }

                                    Free(r);
                                }

                                Free(r1);
                            }

                            Free(r2);
                        }

                        Free(r3);
                    }

                    Free(parent);
                }
            }

            // Released in both modes, whether or not anything was forwarded.
            Free(VariableGroup);
        }

        /// <summary>
        /// Nothing is forwarded after a delete; the handler only releases the group the host passed
        /// in.
        /// </summary>
        public void AfterDelete(SyritiaObjectType ObjectType
                               ,VariableGroup VariableGroup)
        {
            Free(VariableGroup);
        }

        /// <summary>
        /// Routes by the old group's parent chain; the new group goes through by ref, so the device
        /// observer can replace it.
        /// </summary>
        public void BeforeChange(SyritiaObjectType ObjectType
                                ,VariableGroup OldVariableGroup
                                ,ref VariableGroup NewVariableGroup
                                ,ref bool Cancel)
        {
            if (MULTIPROG.IsExpress)
            {
                string configuration = null;
                string resource = null;

                GetConfigurationAndResourceName(out configuration
                                               ,out resource);

                if (configuration != null && configuration.Length > 0
                && resource != null && resource.Length > 0)
                {
                    ISyritiaVariableGroupObserver iovg = GetVariableGroupObserver(configuration
                                                                             ,resource);

                    if (iovg != null)
                    {
                        try
                        {
                            iovg.BeforeChange(ObjectType
                                             ,OldVariableGroup
                                             ,ref NewVariableGroup
                                             ,ref Cancel);
                        }
                        catch (System.Exception ex)
                        {
                            log.Error(ex);
                        }
                    }
                }
            }
            else
            {
                VariableGroups parent = OldVariableGroup.Parent;
                if (parent != null)
                {
                    // Same upward walk as in AfterInsert, starting from the old group.
                    Variables r3 = parent.Parent as Variables;
                    if (r3 != null)
                    {
                        Resource r2 = r3.Parent as Resource;
                        if (r2 != null)
                        {
                            Resources r1 = r2.Parent;
                            if (r1 != null)
                            {
                                Configuration r = r1.Parent;
                                if (r != null)
                                {
                                    string configuration = r.Name;
                                    string resource = r2.Name;

                                    ISyritiaVariableGroupObserver iovg = GetVariableGroupObserver(configuration
                                                                                             ,resource);

                                    if (iovg != null)
                                    {
                                        try
                                        {
                                            iovg.BeforeChange(ObjectType
                                                             ,OldVariableGroup
                                                             ,ref NewVariableGroup
                                                             ,ref Cancel);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            log.Error(ex);
                                        }
                                    }

                                    Free(r);
                                }

                                Free(r1);
                            }

                            Free(r2);
                        }

                        Free(r3);
                    }

                    Free(parent);
                }
            }

            // Only the old group is released; NewVariableGroup is not released here.
            Free(OldVariableGroup);
        }

        /// <summary>
        /// As with AfterDelete there is no forwarding; only the old group is released.
        /// </summary>
        public void AfterChange(SyritiaObjectType ObjectType
                               ,VariableGroup OldVariableGroup
                               ,ref VariableGroup NewVariableGroup)
        {
            Free(OldVariableGroup);
        }

        public void Advise()
        {
            int adviseFlags = 7;

            // Lists the configuration and resource object types, and the array goes by ref because
            // the host's method signature takes it that way.
            object[] connectedObjects = { SyritiaObjectType.syritiaOtConfiguration
                                         ,SyritiaObjectType.syritiaOtResource };

            Handle = MULTIPROG.Application.AdviseVariableGroupObserver(this
                                                                      ,adviseFlags
                                                                      ,ref connectedObjects);
        }

        public void Unadvise()
        {
            // Unregisters with the stored handle, then drops both references, so this instance
            // cannot advise again.
            MULTIPROG.Application.UnadviseVariableGroupObserver(Handle);
            MULTIPROG = null;
            ProjectManager = null;
        }

        private void Free(object param)
        {
            if (Marshal.IsComObject(param)) { Marshal.ReleaseComObject(param); }
        }

        /// <summary>
        /// Builds {"Configuration": configuration, "Resource": resource}, asks the open project for
        /// the matching ITRAgent and returns its device's variable group observer. It returns null
        /// when no agent matches, when the agent has no device, or when the device has no observer.
        /// For ("C1", "R1") the query is {"Configuration":"C1","Resource":"R1"}.
        /// </summary>
        private ISyritiaVariableGroupObserver GetVariableGroupObserver(string configuration
                                                                  ,string resource)
        {
            ISyritiaVariableGroupObserver iovg = null;

            ITP project = ProjectManager.Project;
            JToken trParam = new JObject()
            {
                ["Configuration"] = configuration,
                ["Resource"] = resource
            };
            ITRAgent agent = project.GetTR(trParam);
            if (agent != null)
            {
                // An agent without a device also yields null.
                ITCD device = agent.GetDevice();
                if (device != null)
                {
                    iovg = device.VariableGroupObserver;
                }
            }

            return iovg;
        }

        /// <summary>
        /// Both outputs start null, so callers see null whenever any level is missing; only the
        /// first configuration and its first resource are read. With configurations A and B, and
        /// resources R1 and R2 under A, the result is ("A", "R1").
        /// </summary>
        private void GetConfigurationAndResourceName(out string configurationName
                                                    ,out string resourceName)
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
                        int configCount = configurations.Count;
                        if (configCount > 0)
                        {
                            // Item is one-based, so Item(1) is the first configuration.
                            Configuration configuration = configurations.Item(1);
                            Resources resources = configuration.Resources;
                            if (resources != null)
                            {
                                int resCount = resources.Count;
                                if (resCount > 0)
                                {
                                    Resource resource = resources.Item(1);

                                    configurationName = configuration.Name;
                                    // The names are copied out before the COM objects they came
                                    // from are released.
                                    resourceName = resource.Name;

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

                // The active project object is released here as well.
                Free(project);
            }
        }
    }
}
