using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    [AppController("/Actuator/CPUDecompile")]
    public class CPUDecompileActuateController
    {
        [AppResource("CPUDecompileActuator")]
        public ICPUDecompileActuator CPUActuator;

        /// <summary>
        /// Blocks until the refresh finishes, including the fixed delay.
        /// </summary>
        [AppUri("RefreshGlobalVariableList")]
        public void RefreshGlobalVariableList()
        {
            CPUActuator.RefreshGlobalVariableList();
        }
    }
}
