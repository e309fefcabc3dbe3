/*
 * Routes a status request for a PU730 device's activation to the injected remoter.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Remoter
{
    /// <summary>
    /// The route is set through the named Name property and includes an "Active" segment that the
    /// activate controller's route lacks.
    /// </summary>
    [AppController(Name = "/Remoter/Device/Active/PU730")]
    public class PU730DeviceActiveAController
    {
        [AppResource("PU730DeviceActiveARemoter")]
        public IPU730DeviceActiveARemoter DeviceService;

        /// <summary>
        /// Passes the JSON parameter on unchanged and returns the remoter's result as it is.
        /// </summary>
        [AppUri("GetStatus")]
        public JToken GetStatus([AppParameter]JToken param)
        {
            return DeviceService.GetStatus(param);
        }

    }

}
