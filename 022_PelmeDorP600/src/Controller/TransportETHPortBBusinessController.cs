/*
 * Maps UpdatePortList under /Business/ETH to TransportETHPortBBusinessService and sends the full
 * JSON array in one call. The URI name matches the COM controller's, but it sits under a different
 * base path.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/Business/ETH")]
    public class TransportETHPortBBusinessController
    {

        [AppResource("TransportETHPortBBusinessService")]
        public ITransportETHPortBBusinessService PortService;

        [AppUri("UpdatePortList")]
        public void UpdatePortList([AppParameter] JArray param)
        {
            PortService.UpdatePortList(param);
        }

    }

}
