/*
 * Maps /BusMode/Extend requests to the ExtendBusModeConfigService resource. It offers the same two
 * calls as the back-panel controller: the bus mode list as a JSON array, and a single mode looked
 * up by its value.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P700.Service;

namespace ValriNia.P700.Controller
{
    [AppController("/BusMode/Extend")]
    public class ExtendBusModeConfigController
    {
        [AppResource("ExtendBusModeConfigService")]
        public IExtendBusModeConfigService BusModeService;

        [AppUri("GetBusModeList")]
        public JArray GetBusModeList()
        {
            return BusModeService.GetBusModeList();
        }

        [AppUri("GetBusModeByValue")]
        public JToken GetBusModeByValue([AppParameter] string param)
        {
            return BusModeService.GetBusModeByValue(param);
        }
    }
}
