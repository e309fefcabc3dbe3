/*
 * Reads CPU hardware descriptions under /Hardware/CPU through the reader bound as
 * CPUHardwareReader. One action lists them all; the other looks one up by name.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P700.Controller
{
    [AppController("/Hardware/CPU")]
    public class CPUHardwareReaderController
    {
        [AppResource("CPUHardwareReader")]
        public ICPUHardwareReader HardwareReader;

        [AppUri("GetCPUList")]
        public JArray GetCPUList()
        {
            return HardwareReader.GetCPUList();
        }

        /// <summary>
        /// The name string is passed through unchanged.
        /// </summary>
        [AppUri("GetCPUByName")]
        public JToken GetCPUByName([AppParameter]string param)
        {
            return HardwareReader.GetCPUByName(param);
        }
    }
}
