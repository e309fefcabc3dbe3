/*
 * Maps a SIM operator identifier to a display name through the name service under /SIM. With the
 * service shown here, unknown identifiers come back unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    [AppController("/SIM")]
    public class SIMNameConfigController
    {

        [AppResource("SIMNameConfigService")]
        public ISIMNameConfigService NameService;

        [AppUri("GetName")]
        public string GetName([AppParameter]string param)
        {
            return this.NameService.GetName(param);
        }

    }
}
