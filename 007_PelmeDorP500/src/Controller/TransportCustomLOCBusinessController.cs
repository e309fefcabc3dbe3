/*
 * Serves UpdateLOC under /Business/LOC/Custom and passes its JSON parameter to the
 * TransportCustomLOCBusinessService resource, returning nothing to the caller.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Controller
{
    [AppController("/Business/LOC/Custom")]
    public class TransportCustomLOCBusinessController
    {
        [AppResource("TransportCustomLOCBusinessService")]
        public ITransportCustomLOCBusinessService LOCService;

        [AppUri("UpdateLOC")]
        public void UpdateLOC([AppParameter] JToken param)
        {
            this.LOCService.UpdateLOC(param);
        }
    }
}
