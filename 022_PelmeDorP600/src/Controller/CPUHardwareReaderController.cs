/*
 * Exposes read-only CPU hardware queries on the controller registered under "/Hardware/CPU". It
 * forwards both calls to an ICPUHardwareReader supplied under the resource name
 * "CPUHardwareReader". The full-list query takes no parameter, while the single lookup takes a
 * name string.
 */
namespace PelmeDor.P600.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.P600.Service;

    [AppController("/Hardware/CPU")]
    public class CPUHardwareReaderController
    {
        [AppResource("CPUHardwareReader")]
        public ICPUHardwareReader HardwareReader;

        [AppUri("GetDeviceList")]
        public JArray GetDeviceList()
        {
            return this.HardwareReader.GetDeviceList();
        }

        [AppUri("GetDeviceByName")]
        public JToken GetDeviceByName([AppParameter]string param)
        {
            return this.HardwareReader.GetDeviceByName(param);
        }
    }
}
