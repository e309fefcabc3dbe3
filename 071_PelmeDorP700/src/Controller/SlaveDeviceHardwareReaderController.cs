/*
 * Reads slave device hardware descriptions under /Hardware/Slave through the reader bound as
 * SlaveDeviceHardwareReader. One action lists them all; the other finds one by name.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P700.Controller
{
    [AppController("/Hardware/Slave")]
    public class SlaveDeviceHardwareReaderController
    {
        [AppResource("SlaveDeviceHardwareReader")]
        public ISlaveDeviceHardwareReader HardwareReader;

        [AppUri("GetDeviceList")]
        public JArray GetDeviceList()
        {
            return HardwareReader.GetDeviceList();
        }

        /// <summary>
        /// The name is forwarded exactly as given.
        /// </summary>
        [AppUri("GetDeviceByName")]
        public JToken GetDeviceByName([AppParameter]string param)
        {
            return HardwareReader.GetDeviceByName(param);
        }
    }
}
