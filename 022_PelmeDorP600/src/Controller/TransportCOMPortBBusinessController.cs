/*
 * Maps UpdatePortList under /Business/COM to TransportCOMPortBBusinessService and hands over the
 * whole JSON array of ports in one call; the URI returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/Business/COM")]
    public class TransportCOMPortBBusinessController
    {

        [AppResource("TransportCOMPortBBusinessService")]
        public ITransportCOMPortBBusinessService COMService;

        [AppUri("UpdatePortList")]
        public void UpdatePortList([AppParameter] JArray param)
        {
            COMService.UpdatePortList(param);
        }

    }

}
