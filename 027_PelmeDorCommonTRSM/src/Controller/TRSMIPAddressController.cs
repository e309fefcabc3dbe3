/*
 * Passes IP address reads and updates straight through to IPService, which this class never
 * assigns. It must be set before either method runs, and param reaches UpdateIPAddress unchanged.
 */
using PelmeDor.Common.TRSM.Service;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.TRSM.Controller {
    [AppController("/TRSM")]
    public class TRSMIPAddressController {
        [AppResource("TRSMIPAddressService")]
        public ITRSMIPAddressService IPService;

        [AppUri("GetIPAddress")]
        public string GetIPAddress() {
            return IPService.GetIPAddress();
        }

        [AppUri("UpdateIPAddress")]
        public void UpdateIPAddress([AppParameter]string param) {
            IPService.UpdateIPAddress(param);
        }
    }
}
