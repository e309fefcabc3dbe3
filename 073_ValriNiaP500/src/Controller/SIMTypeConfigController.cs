/*
 * Classifies a SIM network string as a generation label under /SIM by delegating to the type
 * service. That service returns 4G for strings containing LTE and 3G otherwise.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    [AppController("/SIM")]
    public class SIMTypeConfigController
    {

        [AppResource("SIMTypeConfigService")]
        public ISIMTypeConfigService TypeService;

        [AppUri("GetSIMType")]
        public string GetSIMType([AppParameter]string param)
        {
            return this.TypeService.GetSIMType(param);
        }


    }
}
