using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using PelmeDor;
using SYRITIALib;

// The build copies this assembly to Sytavik\Factory\PelmeDor.Tests.Hardware.dll, where 053's
// TRFactoryManagerImpl finds this factory for the processor type "TestCPU".
[assembly: TR(Names = new[] { "TestCPU" }, Type = typeof(Program.Tests.AddIn.TestFactory))]

namespace Program.Tests.AddIn
{
    public class TestFactory : ITRFactory
    {
        public ITRInstance Generate(JToken param)
        {
            return new TestInstance { Resource = param.Value<string>("Resource"), Param = param };
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A resource whose device takes the compile and remembers it.
    /// </summary>
    public class TestInstance : ITRInstance, ITCD, ISyritiaCompileExtension
    {
        public string Resource;
        public JToken Param;
        public bool Open, Closed, Compiled;

        public string Category => "Test";

        public Control GetExplorer() => new Label { Text = Resource };

        public ITCD GetDevice() => this;

        void ITRInstance.Open() => Open = true;

        public void Close() => Closed = true;

        public ISyritiaVariableObserver2 VariableObserver => null;

        public ISyritiaVariableGroupObserver VariableGroupObserver => null;

        public ISyritiaCompileExtension CompileObserver => this;

        public void OnCompile(object Object, SyritiaCompileType CompileType, ref bool Errors) => Compiled = true;
    }
}
