// Stand-in for the host's Application object (SYRITIALib.Application): the active project, the
// output windows, the application properties, and the observers the add-in advises. The host (the
// IEC programming environment) can't be had; only what the add-in calls is here.
using System;
using System.Collections.Generic;
using SYRITIALib;

namespace Host
{
    public class HostApplication : Application
    {
        private int __NextCookie = 1;

        private readonly Dictionary<int, ISyritiaProjectObserver2> __ProjectObservers = new Dictionary<int, ISyritiaProjectObserver2>();
        private readonly Dictionary<int, ISyritiaProjectStructureObserver> __StructureObservers = new Dictionary<int, ISyritiaProjectStructureObserver>();
        private readonly Dictionary<int, object[]> __StructureFilters = new Dictionary<int, object[]>();
        private readonly Dictionary<int, ISyritiaCompileExtension> __CompileExtensions = new Dictionary<int, ISyritiaCompileExtension>();
        private readonly Dictionary<int, SyritiaObjectType> __CompileTypes = new Dictionary<int, SyritiaObjectType>();
        private readonly Dictionary<int, ISyritiaVariableObserver2> __VariableObservers = new Dictionary<int, ISyritiaVariableObserver2>();
        private readonly Dictionary<int, ISyritiaVariableGroupObserver> __VariableGroupObservers = new Dictionary<int, ISyritiaVariableGroupObserver>();

        public HostApplication(Action<string, string> output, int locale, bool isExpress)
        {
            OutputWindows = new HostOutputWindows(output);
            Properties = new HostProperties(locale, isExpress);
        }

        public HostProject Project { get; set; }

        public Project ActiveProject
        {
            get { return Project; }
        }

        public OutputWindows OutputWindows { get; private set; }

        public Properties Properties { get; private set; }

        /// <summary>
        /// Number of observers and extensions still advised.
        /// </summary>
        public int AdvisedCount
        {
            get { return __ProjectObservers.Count + __StructureObservers.Count + __CompileExtensions.Count + __VariableObservers.Count + __VariableGroupObservers.Count; }
        }

        #region advise
        public int AdviseProjectObserver2(ISyritiaProjectObserver2 Observer)
        {
            __ProjectObservers[__NextCookie] = Observer;
            return __NextCookie++;
        }

        public void UnadviseProjectObserver2(int Cookie)
        {
            __ProjectObservers.Remove(Cookie);
        }

        public int AdviseProjectStructureObserver(ISyritiaProjectStructureObserver Observer, ref object[] SafeArrayOfObjectType)
        {
            __StructureObservers[__NextCookie] = Observer;
            __StructureFilters[__NextCookie] = SafeArrayOfObjectType;
            return __NextCookie++;
        }

        public void UnadviseProjectStructureObserver(int Cookie)
        {
            __StructureObservers.Remove(Cookie);
            __StructureFilters.Remove(Cookie);
        }

        public int AdviseCompileExtension(ISyritiaCompileExtension Extension, SyritiaObjectType ObjectType)
        {
            __CompileExtensions[__NextCookie] = Extension;
            __CompileTypes[__NextCookie] = ObjectType;
            return __NextCookie++;
        }

        public void UnadviseCompileExtension(int Cookie)
        {
            __CompileExtensions.Remove(Cookie);
            __CompileTypes.Remove(Cookie);
        }

        public int AdviseVariableObserver2(ISyritiaVariableObserver2 Observer, int Actions, ref object[] SafeArrayOfObjectType)
        {
            __VariableObservers[__NextCookie] = Observer;
            return __NextCookie++;
        }

        public void UnadviseVariableObserver2(int Cookie)
        {
            __VariableObservers.Remove(Cookie);
        }

        public int AdviseVariableGroupObserver(ISyritiaVariableGroupObserver Observer, int Actions, ref object[] SafeArrayOfObjectType)
        {
            __VariableGroupObservers[__NextCookie] = Observer;
            return __NextCookie++;
        }

        public void UnadviseVariableGroupObserver(int Cookie)
        {
            __VariableGroupObservers.Remove(Cookie);
        }
        #endregion

        #region what the host does
        public void OpenProject(HostProject project)
        {
            bool cancel = false;
            foreach (ISyritiaProjectObserver2 observer in new List<ISyritiaProjectObserver2>(__ProjectObservers.Values))
            {
                observer.BeforeProjectOpen(project.FilePath, ref cancel);
            }
            if (cancel)
            {
                return;
            }
            Project = project;
            foreach (ISyritiaProjectObserver2 observer in new List<ISyritiaProjectObserver2>(__ProjectObservers.Values))
            {
                observer.AfterProjectOpen(project.FilePath);
            }
            foreach (ISyritiaProjectObserver2 observer in new List<ISyritiaProjectObserver2>(__ProjectObservers.Values))
            {
                observer.ProjectOpenComplete(project.FilePath);
            }
        }

        public void CloseProject()
        {
            if (Project == null)
            {
                return;
            }
            string name = Project.FilePath;
            bool cancel = false;
            foreach (ISyritiaProjectObserver2 observer in new List<ISyritiaProjectObserver2>(__ProjectObservers.Values))
            {
                observer.BeforeProjectClose(name, ref cancel);
            }
            Project = null;
            foreach (ISyritiaProjectObserver2 observer in new List<ISyritiaProjectObserver2>(__ProjectObservers.Values))
            {
                observer.AfterProjectClose(name);
            }
        }

        public HostResource AddResource(HostConfiguration configuration, string name, string processorType)
        {
            HostResource resource = new HostResource(name, processorType, configuration.Resources).CreateFolder();
            bool cancel = false;
            foreach (ISyritiaProjectStructureObserver observer in StructureObservers(SyritiaObjectType.syritiaOtResource))
            {
                observer.BeforeInsert(SyritiaObjectType.syritiaOtResource, resource, ref cancel);
            }
            if (cancel)
            {
                return null;
            }
            configuration.HostResources.List.Add(resource);
            foreach (ISyritiaProjectStructureObserver observer in StructureObservers(SyritiaObjectType.syritiaOtResource))
            {
                observer.AfterInsert(SyritiaObjectType.syritiaOtResource, resource);
            }
            return resource;
        }

        /// <summary>
        /// Renames a resource or changes its processor type.
        /// </summary>
        public void ChangeResource(HostResource resource, string name, string processorType)
        {
            HostResource old = resource.Copy();
            resource.Name = name;
            resource.ProcessorType = processorType;
            bool cancel = false;
            foreach (ISyritiaProjectStructureObserver observer in StructureObservers(SyritiaObjectType.syritiaOtResource))
            {
                observer.BeforeChange(SyritiaObjectType.syritiaOtResource, old, resource, ref cancel);
            }
            if (cancel)
            {
                resource.Name = old.Name;
                resource.ProcessorType = old.ProcessorType;
                return;
            }
            resource.MoveFolder(old);
            foreach (ISyritiaProjectStructureObserver observer in StructureObservers(SyritiaObjectType.syritiaOtResource))
            {
                observer.AfterChange(SyritiaObjectType.syritiaOtResource, resource);
            }
        }

        public void DeleteResource(HostResource resource)
        {
            bool cancel = false;
            foreach (ISyritiaProjectStructureObserver observer in StructureObservers(SyritiaObjectType.syritiaOtResource))
            {
                observer.BeforeDelete(SyritiaObjectType.syritiaOtResource, resource, ref cancel);
            }
            if (cancel)
            {
                return;
            }
            ((HostResources)resource.Parent).List.Remove(resource);
            foreach (ISyritiaProjectStructureObserver observer in StructureObservers(SyritiaObjectType.syritiaOtResource))
            {
                observer.AfterDelete(SyritiaObjectType.syritiaOtResource, resource);
            }
        }

        /// <summary>
        /// Adds a group to a resource's global variables.
        /// </summary>
        public HostVariableGroup AddVariableGroup(HostResource resource, string name)
        {
            HostVariableGroups groups = (HostVariableGroups)resource.Variables.Groups;
            VariableGroup group = new HostVariableGroup(groups) { Name = name };
            bool cancel = false;
            foreach (ISyritiaVariableGroupObserver observer in VariableGroupObservers())
            {
                observer.BeforeInsert(SyritiaObjectType.syritiaOtResource, ref group, ref cancel);
            }
            if (cancel)
            {
                return null;
            }
            groups.List.Add(group);
            foreach (ISyritiaVariableGroupObserver observer in VariableGroupObservers())
            {
                observer.AfterInsert(SyritiaObjectType.syritiaOtResource, ref group);
            }
            return (HostVariableGroup)group;
        }

        /// <summary>
        /// Renames a group of a resource's global variables.
        /// </summary>
        public void ChangeVariableGroup(HostVariableGroup group, string name)
        {
            HostVariableGroup old = group.Copy();
            VariableGroup changed = group.Copy();
            changed.Name = name;
            bool cancel = false;
            foreach (ISyritiaVariableGroupObserver observer in VariableGroupObservers())
            {
                observer.BeforeChange(SyritiaObjectType.syritiaOtResource, old, ref changed, ref cancel);
            }
            if (cancel)
            {
                return;
            }
            group.Name = changed.Name;
            VariableGroup changedGroup = group;
            foreach (ISyritiaVariableGroupObserver observer in VariableGroupObservers())
            {
                observer.AfterChange(SyritiaObjectType.syritiaOtResource, old, ref changedGroup);
            }
        }

        public void DeleteVariableGroup(HostVariableGroup group)
        {
            bool cancel = false;
            foreach (ISyritiaVariableGroupObserver observer in VariableGroupObservers())
            {
                observer.BeforeDelete(SyritiaObjectType.syritiaOtResource, group, ref cancel);
            }
            if (cancel)
            {
                return;
            }
            group.Delete();
            foreach (ISyritiaVariableGroupObserver observer in VariableGroupObservers())
            {
                observer.AfterDelete(SyritiaObjectType.syritiaOtResource, group);
            }
        }

        /// <summary>
        /// Adds a global variable to a group of a resource: a new one, or a copy of one (`copied`, with its
        /// attributes) pasted under the name and address given.
        /// </summary>
        public HostVariable AddVariable(HostVariableGroup group, string name, string dataType, string address, HostVariable copied)
        {
            Variable variable = copied != null ? copied.Paste(name, dataType, address)
                : new HostVariable((HostVariables)group.Variables, group) { Name = name, DataType = dataType, IecAddress = address };
            bool cancel = false;
            foreach (ISyritiaVariableObserver2 observer in VariableObservers())
            {
                observer.BeforeInsert(SyritiaObjectType.syritiaOtResource, ref variable, ref cancel);
            }
            if (cancel)
            {
                return null;
            }
            ((HostVariables)group.Variables).List.Add(variable);
            foreach (ISyritiaVariableObserver2 observer in VariableObservers())
            {
                observer.AfterInsert(SyritiaObjectType.syritiaOtResource, ref variable);
            }
            return (HostVariable)variable;
        }

        /// <summary>
        /// Renames a global variable or changes its address.
        /// </summary>
        public void ChangeVariable(HostVariable variable, string name, string address)
        {
            HostVariable old = variable.Copy();
            Variable changed = variable.Copy();
            changed.Name = name;
            changed.IecAddress = address;
            bool cancel = false;
            foreach (ISyritiaVariableObserver2 observer in VariableObservers())
            {
                observer.BeforeChange(SyritiaObjectType.syritiaOtResource, old, ref changed, ref cancel);
            }
            if (cancel)
            {
                return;
            }
            variable.Name = changed.Name;
            variable.IecAddress = changed.IecAddress;
            Variable changedVariable = variable;
            foreach (ISyritiaVariableObserver2 observer in VariableObservers())
            {
                observer.AfterChange(SyritiaObjectType.syritiaOtResource, old, ref changedVariable);
            }
        }

        public void DeleteVariable(HostVariable variable)
        {
            bool cancel = false;
            foreach (ISyritiaVariableObserver2 observer in VariableObservers())
            {
                observer.BeforeDelete(SyritiaObjectType.syritiaOtResource, variable, ref cancel);
            }
            if (cancel)
            {
                return;
            }
            variable.Delete();
            foreach (ISyritiaVariableObserver2 observer in VariableObservers())
            {
                observer.AfterDelete(SyritiaObjectType.syritiaOtResource, variable);
            }
        }

        /// <summary>
        /// Builds the project: the compile extensions advised for projects get it; true when one
        /// reports errors.
        /// </summary>
        public bool Compile(SyritiaCompileType compileType)
        {
            bool errors = false;
            foreach (KeyValuePair<int, ISyritiaCompileExtension> item in new List<KeyValuePair<int, ISyritiaCompileExtension>>(__CompileExtensions))
            {
                if (__CompileTypes[item.Key] == SyritiaObjectType.syritiaOtProject)
                {
                    item.Value.OnCompile(Project, compileType, ref errors);
                }
            }
            return errors;
        }

        // The observers advised, as they stand before a notification (one may unadvise while it is told).
        private List<ISyritiaVariableObserver2> VariableObservers()
        {
            return new List<ISyritiaVariableObserver2>(__VariableObservers.Values);
        }

        private List<ISyritiaVariableGroupObserver> VariableGroupObservers()
        {
            return new List<ISyritiaVariableGroupObserver>(__VariableGroupObservers.Values);
        }

        private List<ISyritiaProjectStructureObserver> StructureObservers(SyritiaObjectType objectType)
        {
            List<ISyritiaProjectStructureObserver> list = new List<ISyritiaProjectStructureObserver>();
            foreach (KeyValuePair<int, ISyritiaProjectStructureObserver> item in __StructureObservers)
            {
                object[] filter = __StructureFilters[item.Key];
                if (filter == null || Array.IndexOf(filter, objectType) >= 0)
                {
                    list.Add(item.Value);
                }
            }
            return list;
        }
        #endregion
    }

    /// <summary>
    /// The host's output windows by name ("Infos", "Warnings", "Errors", "Build"); each entry goes
    /// to the host window's output pane.
    /// </summary>
    public class HostOutputWindows : OutputWindows
    {
        private readonly Action<string, string> __Output;

        public HostOutputWindows(Action<string, string> output)
        {
            __Output = output;
        }

        public OutputWindow Item(object Index)
        {
            return new HostOutputWindow(Convert.ToString(Index), __Output);
        }
    }

    public class HostOutputWindow : OutputWindow
    {
        private readonly string __Name;
        private readonly Action<string, string> __Output;

        public HostOutputWindow(string name, Action<string, string> output)
        {
            __Name = name;
            __Output = output;
        }

        public void AddEntry(string Text)
        {
            __Output(__Name, Text);
        }
    }

    public class HostProperties : Properties
    {
        private readonly int __Locale;
        private readonly bool __IsExpress;

        public HostProperties(int locale, bool isExpress)
        {
            __Locale = locale;
            __IsExpress = isExpress;
        }

        public Property Item(object Index)
        {
            switch ((SyritiaApplicationProperty)Convert.ToInt32(Index))
            {
                case SyritiaApplicationProperty.syritiaApCurrentLocale:
                    return new HostProperty(__Locale);
                case SyritiaApplicationProperty.syritiaApIsMultiprogExpress:
                    return new HostProperty(__IsExpress);
                default:
                    return new HostProperty(false);
            }
        }
    }

    public class HostProperty : Property
    {
        public HostProperty(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
