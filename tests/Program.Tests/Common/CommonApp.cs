using Host;
using SYRITIALib;

namespace Program.Tests.Common
{
    /// <summary>
    /// The shared PelmeDor.Common assemblies as the P600 plug-in (022) joins them: the demo project's Resource1,
    /// opened in the stand-in host, whose application its scanner built from them.
    /// </summary>
    public class CommonApp : AddInHost
    {
        public CommonApp() : base("P600")
        {
        }

        public object Call(string url, object param = null) => Request(url, param);

        /// <summary>
        /// Adds to the demo project what the stand-in host does not hold: a program "Main" (INT
        /// Speed, a block "Valve" of type "Gate"), the block "Gate" (BOOL Open), and a task of
        /// Resource1 running Main as "Main1".
        /// </summary>
        public void AddProgram()
        {
            ProgramPart main = new ProgramPart { Name = "Main", PouType = SyritiaObjectType.syritiaOtProgram, Variables = new HostVariables(null) };
            main.Variables.Create("Speed", "INT", SyritiaVariableBlockType.syritiaVarBlockVarGlobal);
            main.Variables.Create("Valve", "Gate", SyritiaVariableBlockType.syritiaVarBlockVarGlobal);
            ProgramPart gate = new ProgramPart { Name = "Gate", PouType = SyritiaObjectType.syritiaOtFunctionBlock, Variables = new HostVariables(null) };
            gate.Variables.Create("Open", "BOOL", SyritiaVariableBlockType.syritiaVarBlockVarGlobal);
            ((HostPous)Project.Pous).List.AddRange(new Pou[] { main, gate });
            ((HostTasks)Resource.Tasks).List.Add(new ProgramPart { Name = "Main1", Type = "Main" });
        }

        /// <summary>
        /// A data type, POU, task or program instance of the host project (one of each, by use).
        /// </summary>
        private class ProgramPart : DataType, Pou, Task, ProgramInstances, ProgramInstance
        {
            public string Name { get; set; }
            public string Type { get; set; }
            public SyritiaObjectType PouType { get; set; }
            public Variables Variables { get; set; }
            public FbInstances FbInstances => null;
            public ProgramInstances ProgramInstances => this;
            public int Count => 1;
            public ProgramInstance Item(object Index) => this;
            public int GetSizeOnPlc(string PlcType, string ProcessorType) => 0;
            public string GetSizePrefix(string PlcType, string ProcessorType) => null;
        }
    }
}
