/*
 * Offers lookups on the slave device view under the SlaveDeviceView controller path, forwarding
 * each string parameter to the service bound as SlaveDeviceViewService.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Controller
{
    [AppController("SlaveDeviceView")]
    public class SlaveDeviceViewController
    {
        [AppResource("SlaveDeviceViewService")]
        public ISlaveDeviceViewService ViewService;
        /// <summary>
        /// The list action returns an array, while GetDevice below returns a single token.
        /// </summary>
        [AppUri("GetDeviceList")]
        public JArray GetDeviceList([AppParameter]string param)
        {
            return ViewService.GetDeviceList(param);
        }
        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter]string param)
        {
            return ViewService.GetDevice(param);
        }
    }
}
