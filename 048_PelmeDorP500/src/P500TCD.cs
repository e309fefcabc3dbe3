using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.CALVOMEX;
using PelmeDor.P500.Observers;
using SYRITIALib;

namespace PelmeDor.P500
{
    /// <summary>
    /// The P500 controller as the host sees it: the variable and group observers while the global
    /// variables are observed, and the compile step once the resource has a CPU.
    /// </summary>
    [AppConfig(Name = "P500TCD", Type = typeof(ITCD))]
    public class P500TCD : ITCD
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("CPUCompileExtension")]
        public ICPUCompileExtension CompileExtension;

        [AppResource("CPUVariableGroupObserver")]
        public CPUVariableGroupObserver GroupObserver;

        [AppResource("CPUVariableObserver")]
        public CPUVariableObserver Observer;

        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration CALVOMEXConfiguration;

        public ISyritiaVariableObserver2 VariableObserver => CALVOMEXConfiguration.ObserverEnable ? Observer : null;

        public ISyritiaVariableGroupObserver VariableGroupObserver => CALVOMEXConfiguration.ObserverEnable ? GroupObserver : null;

        public ISyritiaCompileExtension CompileObserver
        {
            get
            {
                object cpu = null;
                ServerClient.CreateRequest("/CPU/GetCPU").Success(result => cpu = result).Request();
                return cpu != null ? CompileExtension : null;
            }
        }
    }
}
