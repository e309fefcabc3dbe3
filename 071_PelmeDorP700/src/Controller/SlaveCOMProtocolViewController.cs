/*
 * Offers only a list action under /SlaveCOMProtocolView. It passes the string parameter to the
 * service bound as SlaveCOMProtocolViewService and returns that service's array unchanged.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Controller
{
    [AppController("/SlaveCOMProtocolView")]
    public class SlaveCOMProtocolViewController
    {
        [AppResource("SlaveCOMProtocolViewService")]
        public ISlaveCOMProtocolViewService ViewService;
        [AppUri("GetProtocolList")]
        public JArray GetProtocolList([AppParameter]string param)
        {
            return ViewService.GetProtocolList(param);
        }
    }
}
