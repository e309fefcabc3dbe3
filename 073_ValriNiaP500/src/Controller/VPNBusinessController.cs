/*
 * Exposes VPN account registration, status reading and connection control under /Business/VPN.
 * Each endpoint forwards to a single VPN service call and adds no checks of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    [AppController("/Business/VPN")]
    public class VPNBusinessController
    {

        [AppResource("VPNBusinessService")]
        public IVPNBusinessService VPNService;

        [AppUri("RegisterVPNAccount")]
        public void RegisterVPNAccount([AppParameter]JToken param)
        {
            this.VPNService.RegisterVPNAccount(param);
        }

        [AppUri("GetVPNStatus")]
        public int GetVPNStatus()
        {
            return this.VPNService.GetVPNStatus();
        }

        /// <summary>
        /// Maps the Connection URI onto the service's Start call, while Disconnection below maps
        /// onto Stop.
        /// </summary>
        [AppUri("Connection")]
        public void Connection()
        {
            this.VPNService.Start();
        }

        [AppUri("Disconnection")]
        public void Disconnection()
        {
            this.VPNService.Stop();
        }

        [AppUri("ToggleVPNStatus")]
        public void ToggleVPNStatus()
        {
            this.VPNService.Toggle();
        }

        /// <summary>
        /// Maps the reset URI onto the service's RemoveConfig call rather than onto anything named
        /// reset.
        /// </summary>
        [AppUri("ResetRegisterVPN")]
        public void ResetRegisterVPN()
        {
            this.VPNService.RemoveConfig();
        }
    }
}
