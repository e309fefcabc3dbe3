/*
 * Receives resource structure events from the host application and turns each into a JSON record
 * for the current project: an insert calls AddTR, a change calls SwitchTR and a deletion calls
 * DeleteTR. Each handler walks from the resource to its Resources collection and on to its
 * Configuration, copies names, paths and types into strings, and forwards the record with an
 * Action tag. It then releases the COM objects, innermost first. BeforeChange and AfterChange
 * share one field holding the old resource name, so they rely on arriving as a pair.
 */
using System;
using System.Runtime.InteropServices;
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor
{
    [AppConfig(Name = "TRObserver", Type = typeof(ITRObserver))]
    public class TRObserverImpl : ITRObserver, SYRITIALib.ISyritiaProjectStructureObserver, ITO
    {
        private int __Handle;
        /// <summary>
        /// Set by BeforeChange and read by the AfterChange that follows; null when the old object
        /// is not a resource.
        /// </summary>
        private string __OldResource;
        [AppResource("MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG;
        [AppResource("TPManager")]
        public ITPManager ProjectManager;

        public int Handle { get { return __Handle; } set { __Handle = value; } }

        #region SYRITIALib.ISyritiaProjectStructureObserver 成员
        public void BeforeInsert(SYRITIALib.SyritiaObjectType ObjectType, object Object, ref bool Cancel)
        {
        }

        /// <summary>
        /// Only resource events are handled; the Parent chain from resource to Resources to
        /// Configuration supplies the configuration fields, and a null anywhere in it skips the
        /// event.
        /// </summary>
        public void AfterInsert(SYRITIALib.SyritiaObjectType ObjectType, object Object)
        {
            if (ObjectType == SYRITIALib.SyritiaObjectType.syritiaOtResource)
            {
                SYRITIALib.Resource resource = Object as SYRITIALib.Resource;
                if (resource != null)
                {
                    SYRITIALib.Resources resources = resource.Parent;
                    if (resources != null)
                    {
                        SYRITIALib.Configuration configuration = resources.Parent;
                        if (configuration != null)
                        {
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
                            p["Action"] = "Add";

                            // ProjectManager.Project is null when no project is open; the event is
                            // then dropped, but the COM objects are still released.
                            ITP TP = ProjectManager.Project;
                            if (TP != null)
                            {
                                TP.AddTR(p);
                            }

                            // Each object is released after its last use, children before parents,
                            // once its strings are already copied into the record.
                            Free(configuration);
                        }
                        
                        Free(resources);
                    }

                    Free(resource);
                }
            }
        }

        /// <summary>
        /// AfterChange gets only the new object, so the old name is kept here for it.
        /// </summary>
        public void BeforeChange(SYRITIALib.SyritiaObjectType ObjectType, object OldObject, object NewObject, ref bool Cancel)
        {
            SYRITIALib.Resource resource = OldObject as SYRITIALib.Resource;
            __OldResource = resource != null ? resource.Name : null;
        }

        public void AfterChange(SYRITIALib.SyritiaObjectType ObjectType, object NewObject)
        {
            if (ObjectType == SYRITIALib.SyritiaObjectType.syritiaOtResource)
            {
                SYRITIALib.Resource resource = NewObject as SYRITIALib.Resource;
                if (resource != null)
                {
                    SYRITIALib.Resources resources = resource.Parent;
                    if (resources != null)
                    {
                        SYRITIALib.Configuration configuration = resources.Parent;
                        if (configuration != null)
                        {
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
                            p["Action"] = "Switch";
                            // Lets SwitchTR find the agent under its old name after a rename; when
                            // this is null it looks under the new name.
                            p["OldResource"] = __OldResource;

                            ITP TP = ProjectManager.Project;
                            if (TP != null)
                            {
                                TP.SwitchTR(p);
                            }

                            Free(configuration);
                        }

                        Free(resources);
                    }

                    Free(resource);
                }
            }
        }

        /// <summary>
        /// Deletion is handled here, before the object goes, while the resource and its parents are
        /// still read from the argument; AfterDelete does nothing.
        /// </summary>
        public void BeforeDelete(SYRITIALib.SyritiaObjectType ObjectType, object Object, ref bool Cancel)
        {
            if (ObjectType == SYRITIALib.SyritiaObjectType.syritiaOtResource)
            {
                SYRITIALib.Resource resource = Object as SYRITIALib.Resource;
                if (resource != null)
                {
                    SYRITIALib.Resources resources = resource.Parent;
                    if (resources != null)
                    {
                        SYRITIALib.Configuration configuration = resources.Parent;
                        if (configuration != null)
                        {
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
                            p["Action"] = "Delete";

                            ITP TP = ProjectManager.Project;
                            if (TP != null)
                            {
                                TP.DeleteTR(p);
                            }

                            Free(configuration);
                        }

                        Free(resources);
                    }

                    Free(resource);
                }
            }
        }

        public void AfterDelete(SYRITIALib.SyritiaObjectType ObjectType, object OldObject)
        {

        }
        #endregion
        /// <summary>
        /// The filter asks the host for resource events only, though the handlers still check
        /// ObjectType themselves; the returned handle is kept for Unadvise.
        /// </summary>
        public void Advise()
        {
            object[] filter = new object[] { SYRITIALib.SyritiaObjectType.syritiaOtResource };
            Handle = MULTIPROG.Application.AdviseProjectStructureObserver(this, ref filter);
        }

        /// <summary>
        /// Must follow Advise, since it unregisters by the stored handle; after that the shared
        /// references are dropped.
        /// </summary>
        public void Unadvise()
        {
            MULTIPROG.Application.UnadviseProjectStructureObserver(Handle);

            ProjectManager = null;
            MULTIPROG = null;
        }
        /// <summary>
        /// Releases the runtime callable wrapper of a COM object and ignores any other value.
        /// </summary>
        private void Free(object param)
        {
            if (Marshal.IsComObject(param)) { Marshal.ReleaseComObject(param); }
        }
    }
}
