/*
 * Exposes the batch firmware upgrade endpoint for PU620, CI610 and PU730 devices. The controllers
 * differ only in route, resource name and service interface. Each passes the JToken parameter
 * unchanged to its service's BetchUpgradeFirmware and returns nothing.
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
    [AppController("/Remoter/PU620")]
    public class PU620FBURemoterController
    {
        /// <summary>
        /// This field is assigned outside the class, and the method uses it with no null check.
        /// </summary>
        [AppResource("PU620FBURemoter")]
        public IPU620FBURemoter DeviceRemoter;

        [AppUri("BetchUpgradeFirmware")]
        public void BetchUpgradeFirmware([AppParameter] JToken param)
        {
            this.DeviceRemoter.BetchUpgradeFirmware(param);
        }
    }

    [AppController("/Remoter/CI610")]
    public class CI610FBURemoterController
    {
        [AppResource("CI610FBURemoter")]
        public ICI610FBURemoter DeviceRemoter;

        [AppUri("BetchUpgradeFirmware")]
        public void BetchUpgradeFirmware([AppParameter] JToken param)
        {
            this.DeviceRemoter.BetchUpgradeFirmware(param);
        }
    }

    [AppController("/Remoter/PU730")]
    public class PU730FBURemoterController
    {
        [AppResource("PU730FBURemoter")]
        public IPU730FBURemoter DeviceRemoter;

        [AppUri("BetchUpgradeFirmware")]
        public void BetchUpgradeFirmware([AppParameter] JToken param)
        {
            this.DeviceRemoter.BetchUpgradeFirmware(param);
        }
    }
}
