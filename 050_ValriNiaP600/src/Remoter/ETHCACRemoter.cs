/*
 * Exposes ETH list read and update endpoints for PU620 and PU730 devices, with one controller per
 * operation and device type. Each controller passes the JToken parameter unchanged to its service
 * field. GetETHList returns the service's JToken as is, while UpdateETHList returns nothing.
 */
using TorvoLin.Common.TATK;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using System.Windows.Forms;
using TorvoLin.P600.DCP;

namespace ValriNia.P600.Remoter
{
    /// <summary>
    /// The PU620 and PU730 classes differ only in route, resource name and service interface.
    /// </summary>
    [AppController("/Remoter/PU620")]
    public class PU620ETHCACRemoterController
    {
        /// <summary>
        /// This field is not assigned in this file, and a null field makes the call throw.
        /// </summary>
        [AppResource("PU620ETHCACRemoter")]
        public IPU620ETHCACRemoter ETHService;

        [AppUri("GetETHList")]
        public JToken GetETHList([AppParameter] JToken param)
        {
           return ETHService.GetETHList(param);
        }
    }

    [AppController("/Remoter/PU620")]
    public class PU620ETHCBCRemoterController
    {
        [AppResource("PU620ETHCBCRemoter")]
        public IPU620ETHCBCRemoter ETHService;

        [AppUri("UpdateETHList")]
        public void UpdateETHList([AppParameter] JToken param)
        {
            this.ETHService.UpdateETHList(param);
        }
    }

    [AppController("/Remoter/PU730")]
    public class PU730ETHCACRemoterController
    {
        [AppResource("PU730ETHCACRemoter")]
        public IPU730ETHCACRemoter ETHService;

        [AppUri("GetETHList")]
        public JToken GetETHList([AppParameter] JToken param)
        {
            return ETHService.GetETHList(param);
        }
    }

    [AppController("/Remoter/PU730")]
    public class PU730ETHCBCRemoterController
    {
        [AppResource("PU730ETHCBCRemoter")]
        public IPU730ETHCBCRemoter ETHService;

        [AppUri("UpdateETHList")]
        public void UpdateETHList([AppParameter] JToken param)
        {
            this.ETHService.UpdateETHList(param);
        }
    }
}
