/*
 * Returns the ModBus property config list from PropertyService without any request parameter; the
 * controller holds no state beyond the service field.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ModBus")]
    public class ModBusPropertyConfigController
    {
        [AppResource("ModBusPropertyConfigService")]
        public IModBusPropertyConfigService PropertyService;

        [AppUri("GetPropertyList")]
        public JArray GetPropertyList()
        {
            return PropertyService.GetPropertyList();
        }
    }
}
