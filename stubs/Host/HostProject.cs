// Stand-in for the host's project objects (SYRITIALib): an in-memory project the add-in reads.
// The host (the IEC programming environment) can't be had; what the add-in calls is here, and what the
// host's own window uses: Copy, Paste and MoveFolder for its changes, Save and Load to keep the project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using SYRITIALib;

namespace Host
{
    /// <summary>
    /// A host collection: Item takes a 1-based index or a name, as the host's collections do.
    /// </summary>
    public class HostCollection<T> : IEnumerable where T : class
    {
        public readonly List<T> List = new List<T>();

        private readonly Func<T, string> __Name;

        public HostCollection(Func<T, string> name)
        {
            __Name = name;
        }

        public int Count
        {
            get { return List.Count; }
        }

        public T Item(object Index)
        {
            if (Index is string)
            {
                return List.Find(item => __Name(item) == (string)Index);
            }
            return List[Convert.ToInt32(Index) - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }
    }

    public class HostProject : Project
    {
        public HostProject(string path)
        {
            FilePath = path;
            Hardware = new HostHardware();
            Pous = new HostPous();
            DataTypes = new HostDataTypes();
            // The IEC elementary types, as the programming environment's projects hold them: size on the PLC in bits, address prefix
            // (a STRING is the controller's 85-byte string of 80 characters, 039's IecString80).
            foreach (string[] type in new[] { new[] { "BOOL", "1", "X" }, new[] { "SINT", "8", "B" }, new[] { "USINT", "8", "B" }, new[] { "BYTE", "8", "B" },
                new[] { "INT", "16", "W" }, new[] { "UINT", "16", "W" }, new[] { "WORD", "16", "W" }, new[] { "DINT", "32", "D" }, new[] { "UDINT", "32", "D" },
                new[] { "DWORD", "32", "D" }, new[] { "REAL", "32", "D" }, new[] { "TIME", "32", "D" }, new[] { "LINT", "64", "L" }, new[] { "ULINT", "64", "L" },
                new[] { "LWORD", "64", "L" }, new[] { "LREAL", "64", "L" }, new[] { "STRING", "680", "B" } })
            {
                ((HostDataTypes)DataTypes).List.Add(new HostDataType(type[0], int.Parse(type[1]), type[2]));
            }
        }

        /// <summary>
        /// The project file's path, as the host passes it to the project observers.
        /// </summary>
        public string FilePath { get; private set; }

        public Hardware Hardware { get; private set; }

        public Pous Pous { get; private set; }

        public DataTypes DataTypes { get; private set; }

        public string GetLogicalNameOfActiveView()
        {
            return null;
        }

        /// <summary>
        /// Raised as a resource's global variable groups or variables are added, changed or deleted (the add-in writes
        /// them too), so the host's window shows the change.
        /// </summary>
        public static event Action Changed;

        internal static void Change()
        {
            Action changed = Changed;
            if (changed != null)
            {
                changed();
            }
        }

        /// <summary>
        /// Writes the project's configurations and resources with their global variable groups and variables (attributes
        /// too) and IO groups to a file, as the host saves its project.
        /// </summary>
        public void Save(string file)
        {
            XElement project = new XElement("Project");
            foreach (HostConfiguration configuration in ((HostConfigurations)Hardware.Configurations).List)
            {
                XElement configurationElement = new XElement("Configuration", Attribute("Name", configuration.Name), Attribute("PlcType", configuration.PlcType));
                foreach (HostResource resource in configuration.HostResources.List)
                {
                    XElement resourceElement = new XElement("Resource", Attribute("Name", resource.Name), Attribute("ProcessorType", resource.ProcessorType));
                    foreach (HostVariable variable in ((HostVariables)resource.Variables).List)
                    {
                        resourceElement.Add(variable.Save());
                    }
                    foreach (HostVariableGroup group in ((HostVariableGroups)resource.Variables.Groups).List)
                    {
                        XElement groupElement = new XElement("Group", Attribute("Name", group.Name));
                        foreach (HostVariable variable in ((HostVariables)group.Variables).List)
                        {
                            groupElement.Add(variable.Save());
                        }
                        resourceElement.Add(groupElement);
                    }
                    foreach (HostIoGroup group in ((HostIoGroups)resource.IoGroups).List)
                    {
                        resourceElement.Add(new XElement("IoGroup", Attribute("Name", group.Name), Attribute("Comment", group.Comment), Attribute("DriverName", group.DriverName),
                            Attribute("Length", group.Length), Attribute("StartAddress", group.StartAddress)));
                    }
                    configurationElement.Add(resourceElement);
                }
                project.Add(configurationElement);
            }
            project.Save(file);
        }

        /// <summary>
        /// Reads what Save wrote into this (empty) project, making each resource's folder where it is missing.
        /// </summary>
        public HostProject Load(string file)
        {
            foreach (XElement configurationElement in XElement.Load(file).Elements("Configuration"))
            {
                HostConfiguration configuration = ((HostHardware)Hardware).AddConfiguration((string)configurationElement.Attribute("Name"), (string)configurationElement.Attribute("PlcType"));
                foreach (XElement resourceElement in configurationElement.Elements("Resource"))
                {
                    HostResource resource = new HostResource((string)resourceElement.Attribute("Name"), (string)resourceElement.Attribute("ProcessorType"), configuration.Resources).CreateFolder();
                    configuration.HostResources.List.Add(resource);
                    foreach (XElement variable in resourceElement.Elements("Variable"))
                    {
                        HostVariable.Load((HostVariables)resource.Variables, variable);
                    }
                    foreach (XElement groupElement in resourceElement.Elements("Group"))
                    {
                        VariableGroup group = resource.Variables.Groups.Create((string)groupElement.Attribute("Name"));
                        foreach (XElement variable in groupElement.Elements("Variable"))
                        {
                            HostVariable.Load((HostVariables)group.Variables, variable);
                        }
                    }
                    foreach (XElement group in resourceElement.Elements("IoGroup"))
                    {
                        ((HostIoGroups)resource.IoGroups).List.Add(new HostIoGroup((HostIoGroups)resource.IoGroups) { Name = (string)group.Attribute("Name"), Comment = (string)group.Attribute("Comment"),
                            DriverName = (string)group.Attribute("DriverName"), Length = (int)group.Attribute("Length"), StartAddress = (int)group.Attribute("StartAddress") });
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// An attribute of the project file, none for a value the project doesn't hold.
        /// </summary>
        internal static XAttribute Attribute(string name, object value)
        {
            return value == null ? null : new XAttribute(name, value);
        }
    }

    public class HostHardware : Hardware
    {
        private readonly HostConfigurations __Configurations = new HostConfigurations();

        public Configurations Configurations
        {
            get { return __Configurations; }
        }

        public HostConfiguration AddConfiguration(string name, string plcType)
        {
            HostConfiguration configuration = new HostConfiguration(name, plcType);
            __Configurations.List.Add(configuration);
            return configuration;
        }
    }

    public class HostConfigurations : HostCollection<Configuration>, Configurations
    {
        public HostConfigurations() : base(c => c.Name) { }
    }

    public class HostConfiguration : Configuration
    {
        public HostConfiguration(string name, string plcType)
        {
            Name = name;
            PlcType = plcType;
            HostResources = new HostResources(this);
        }

        public string Name { get; set; }

        public string Path
        {
            get { return System.IO.Path.GetFullPath("Hardware." + Name); }
        }

        public string PlcType { get; private set; }

        public HostResources HostResources { get; private set; }

        public Resources Resources
        {
            get { return HostResources; }
        }
    }

    public class HostResources : HostCollection<Resource>, Resources
    {
        public HostResources(Configuration parent) : base(r => r.Name)
        {
            Parent = parent;
        }

        public Configuration Parent { get; private set; }
    }

    public class HostResource : Resource
    {
        public HostResource(string name, string processorType, Resources parent)
        {
            Name = name;
            ProcessorType = processorType;
            Parent = parent;
            Variables = new HostVariables(this);
            IoGroups = new HostIoGroups();
            Tasks = new HostTasks();
        }

        public string Name { get; set; }

        public string Path
        {
            get { return Parent.Parent.Path + "." + Name; }
        }

        public string ProcessorType { get; set; }

        /// <summary>
        /// Makes the resource's folder with its communication settings file (`<Name>.SET`, the controller's IP
        /// address), as the host keeps them beside a resource.
        /// </summary>
        public HostResource CreateFolder()
        {
            System.IO.Directory.CreateDirectory(Path);
            string settings = System.IO.Path.Combine(Path, Name + ".SET");
            if (!System.IO.File.Exists(settings))
            {
                System.IO.File.WriteAllText(settings, "127.0.0.1");
            }
            return this;
        }

        public Resources Parent { get; private set; }

        public Variables Variables { get; private set; }

        public IoGroups IoGroups { get; private set; }

        public Tasks Tasks { get; private set; }

        /// <summary>
        /// Moves the resource's folder and its settings file from where they stood before a rename (`old`), as the
        /// host keeps a resource's files with its name.
        /// </summary>
        public HostResource MoveFolder(HostResource old)
        {
            if (old.Path != Path && System.IO.Directory.Exists(old.Path) && !System.IO.Directory.Exists(Path))
            {
                System.IO.Directory.Move(old.Path, Path);
                string settings = System.IO.Path.Combine(Path, old.Name + ".SET");
                if (System.IO.File.Exists(settings))
                {
                    System.IO.File.Move(settings, System.IO.Path.Combine(Path, Name + ".SET"));
                }
            }
            return CreateFolder();
        }

        /// <summary>
        /// The resource as it stood before a change, for the observers' OldObject.
        /// </summary>
        public HostResource Copy()
        {
            return (HostResource)MemberwiseClone();
        }
    }

    public class HostTasks : HostCollection<Task>, Tasks
    {
        public HostTasks() : base(t => null) { }
    }

    public class HostPous : HostCollection<Pou>, Pous
    {
        public HostPous() : base(p => p.Name) { }
    }

    public class HostDataTypes : HostCollection<DataType>, DataTypes
    {
        public HostDataTypes() : base(d => d.Name) { }
    }

    public class HostDataType : DataType
    {
        private readonly int __Size;
        private readonly string __Prefix;

        public HostDataType(string name, int size, string prefix)
        {
            Name = name;
            __Size = size;
            __Prefix = prefix;
        }

        public string Name { get; private set; }

        public int GetSizeOnPlc(string PlcType, string ProcessorType)
        {
            return __Size;
        }

        public string GetSizePrefix(string PlcType, string ProcessorType)
        {
            return __Prefix;
        }
    }

    public class HostVariables : HostCollection<Variable>, Variables
    {
        public HostVariables(object parent) : base(v => v.Name)
        {
            Parent = parent;
            Groups = new HostVariableGroups(this);
        }

        public object Parent { get; private set; }

        public VariableGroups Groups { get; private set; }

        /// <summary>
        /// A variable by its 1-based index or its name; a resource's variables also find those of its groups by name,
        /// as the host's global variables are the resource's.
        /// </summary>
        public new Variable Item(object Index)
        {
            return !(Index is string) ? base.Item(Index) : All().Find(v => v.Name == (string)Index);
        }

        public Variable ItemById(int Id)
        {
            return All().Find(v => v.Id == Id);
        }

        private List<Variable> All()
        {
            List<Variable> all = new List<Variable>(List);
            foreach (HostVariableGroup group in ((HostVariableGroups)Groups).List)
            {
                all.AddRange(((HostVariables)group.Variables).List);
            }
            return all;
        }

        public Variable Create(string Name, string Type, SyritiaVariableBlockType BlockType, string Description = null, string InitialValue = null, string IecAddress = null, bool Retain = false)
        {
            HostVariable variable = new HostVariable(this, Parent as VariableGroup) { Name = Name, DataType = Type, Comment = Description, InitialValue = InitialValue, IecAddress = IecAddress };
            List.Add(variable);
            HostProject.Change();
            return variable;
        }
    }

    public class HostVariable : Variable
    {
        private static int __NextId = 1;

        private readonly Dictionary<int, object> __Attributes = new Dictionary<int, object>();
        private string __Name;
        private string __DataType;
        private string __IecAddress;

        public HostVariable(HostVariables parent, VariableGroup group)
        {
            Id = __NextId++;
            HostParent = parent;
            Group = group;
        }

        public HostVariables HostParent { get; private set; }

        public int Id { get; private set; }

        public string Name
        {
            get { return __Name; }
            set { __Name = value; HostProject.Change(); }
        }

        public string DataType
        {
            get { return __DataType; }
            set { __DataType = value; HostProject.Change(); }
        }

        public string Comment { get; set; }

        public string InitialValue { get; set; }

        public string IecAddress
        {
            get { return __IecAddress; }
            set { __IecAddress = value; HostProject.Change(); }
        }

        public bool OPC { get; set; }

        public SyritiaVariableBlockType BlockType
        {
            get { return SyritiaVariableBlockType.syritiaVarBlockVarGlobal; }
        }

        /// <summary>
        /// The resource's variables, also for a variable of one of its groups, as the host's global variables are.
        /// </summary>
        public Variables Parent
        {
            get { return Group == null ? HostParent : (Variables)Group.Parent.Parent; }
        }

        public VariableGroup Group { get; private set; }

        /// <summary>
        /// The variable as it stands, for the observers' old and new variable of a change.
        /// </summary>
        public HostVariable Copy()
        {
            return (HostVariable)MemberwiseClone();
        }

        /// <summary>
        /// A new variable in this one's group with its comment, initial value and attributes, as the host pastes a copy.
        /// </summary>
        public HostVariable Paste(string name, string dataType, string address)
        {
            HostVariable variable = new HostVariable(HostParent, Group) { Name = name, DataType = dataType, IecAddress = address, Comment = Comment, InitialValue = InitialValue, OPC = OPC };
            foreach (KeyValuePair<int, object> attribute in __Attributes)
            {
                variable.__Attributes[attribute.Key] = attribute.Value;
            }
            return variable;
        }

        public object GetAttribute(int Id)
        {
            object value;
            __Attributes.TryGetValue(Id, out value);
            return value;
        }

        public void SetAttribute(int Id, object Value)
        {
            __Attributes[Id] = Value;
        }

        /// <summary>
        /// The variable as the project file keeps it, with its id and attributes.
        /// </summary>
        public XElement Save()
        {
            XElement element = new XElement("Variable", HostProject.Attribute("Id", Id), HostProject.Attribute("Name", Name), HostProject.Attribute("DataType", DataType),
                HostProject.Attribute("Comment", Comment), HostProject.Attribute("InitialValue", InitialValue), HostProject.Attribute("IecAddress", IecAddress), HostProject.Attribute("OPC", OPC));
            foreach (KeyValuePair<int, object> attribute in __Attributes)
            {
                element.Add(new XElement("Attribute", HostProject.Attribute("Id", attribute.Key), attribute.Value));
            }
            return element;
        }

        /// <summary>
        /// Reads a variable that Save wrote into a resource's or group's variables; it keeps its id (the add-in finds
        /// variables by it), and variables made later are numbered after it.
        /// </summary>
        public static void Load(HostVariables variables, XElement element)
        {
            HostVariable variable = (HostVariable)variables.Create((string)element.Attribute("Name"), (string)element.Attribute("DataType"), SyritiaVariableBlockType.syritiaVarBlockVarGlobal,
                (string)element.Attribute("Comment"), (string)element.Attribute("InitialValue"), (string)element.Attribute("IecAddress"));
            variable.Id = (int)element.Attribute("Id");
            __NextId = Math.Max(__NextId, variable.Id + 1);
            variable.OPC = (bool)element.Attribute("OPC");
            foreach (XElement attribute in element.Elements("Attribute"))
            {
                variable.__Attributes[(int)attribute.Attribute("Id")] = attribute.Value;
            }
        }

        public void Delete()
        {
            HostParent.List.Remove(this);
            HostProject.Change();
        }
    }

    public class HostVariableGroups : HostCollection<VariableGroup>, VariableGroups
    {
        public HostVariableGroups(object parent) : base(g => g.Name)
        {
            Parent = parent;
        }

        public object Parent { get; private set; }

        public VariableGroup Create(string Name)
        {
            HostVariableGroup group = new HostVariableGroup(this) { Name = Name };
            List.Add(group);
            HostProject.Change();
            return group;
        }
    }

    public class HostVariableGroup : VariableGroup
    {
        private string __Name;

        public HostVariableGroup(HostVariableGroups parent)
        {
            HostParent = parent;
            Variables = new HostVariables(this);
        }

        public HostVariableGroups HostParent { get; private set; }

        public string Name
        {
            get { return __Name; }
            set { __Name = value; HostProject.Change(); }
        }

        public VariableGroups Parent
        {
            get { return HostParent; }
        }

        public Variables Variables { get; private set; }

        /// <summary>
        /// The group as it stands, for the observers' old and new group of a change.
        /// </summary>
        public HostVariableGroup Copy()
        {
            return (HostVariableGroup)MemberwiseClone();
        }

        public void Delete()
        {
            HostParent.List.Remove(this);
            HostProject.Change();
        }
    }

    public class HostIoGroups : HostCollection<IoGroup>, IoGroups
    {
        public HostIoGroups() : base(g => g.Name) { }

        public IoGroup Create(string Name, SyritiaIoGroupAccessType AccessType, int Length, string DriverName, string Owner = null, string TaskName = null, int StartAddress = -1, string Comment = null, SyritiaIoGroupDataType DataType = (SyritiaIoGroupDataType)(-1), int DriverParameter1 = 0, int DriverParameter2 = 0, int DriverParameter3 = 0, int DriverParameter4 = 0)
        {
            HostIoGroup group = new HostIoGroup(this) { Name = Name, Length = Length, DriverName = DriverName, StartAddress = StartAddress, Comment = Comment };
            List.Add(group);
            return group;
        }
    }

    public class HostIoGroup : IoGroup
    {
        private readonly HostIoGroups __Parent;

        public HostIoGroup(HostIoGroups parent)
        {
            __Parent = parent;
        }

        public string Name { get; set; }

        public string Comment { get; set; }

        public string DriverName { get; set; }

        public int Length { get; set; }

        public int StartAddress { get; set; }

        public void Delete()
        {
            __Parent.List.Remove(this);
        }
    }
}
