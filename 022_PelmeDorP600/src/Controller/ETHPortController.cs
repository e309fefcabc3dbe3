/*
 * Exposes Ethernet port operations on the controller registered under "/ETH" by forwarding each
 * call unchanged to an IETHPortService. The controller keeps no state beyond that reference and
 * checks no input itself. IP address changes can be made in two ways: for one port through
 * UpdateIPAddress, or for the ports under a parent through UpdateIPAddressByParentId.
 */
namespace PelmeDor.P600.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.P600.Service;

    [AppController("/ETH")]
    public class ETHPortController
    {
        /// <summary>
        /// This field is never assigned here. It must be supplied under the resource name
        /// "ETHPortService" before any call, or each method throws NullReferenceException.
        /// </summary>
        [AppResource("ETHPortService")]
        public IETHPortService PortService;

        /// <summary>
        /// Unlike the COM controller's AddPort, this one returns nothing, so a caller gets no
        /// string back after adding an Ethernet port.
        /// </summary>
        [AppUri("AddPort")]
        public void AddPort([AppParameter]JToken param)
        {
            this.PortService.AddPort(param);
        }

        [AppUri("UpdatePort")]
        public void UpdatePort([AppParameter]JToken param)
        {
            this.PortService.UpdatePort(param);
        }

        [AppUri("UpdateIPAddress")]
        public void UpdateIPAddress([AppParameter]JToken param)
        {
            this.PortService.UpdateIPAddress(param);
        }

        [AppUri("UpdateEnable")]
        public void UpdateEnable([AppParameter]JToken param)
        {
            this.PortService.UpdateEnable(param);
        }

        [AppUri("DeletePortList")]
        public void DeletePortList([AppParameter]string param)
        {
            this.PortService.DeletePortList(param);
        }

        [AppUri("GetPort")]
        public JToken GetPort([AppParameter]string param)
        {
            return this.PortService.GetPort(param);
        }

        [AppUri("GetPortList")]
        public JArray GetPortList([AppParameter]string param)
        {
            return this.PortService.GetPortList(param);
        }

        /// <summary>
        /// The JSON token is passed on whole. Which fields give the parent id and the address is
        /// decided by the service.
        /// </summary>
        [AppUri("UpdateIPAddressByParentId")]
        public void UpdateIPAddressByParentId([AppParameter] JToken param)
        {
            this.PortService.UpdateIPAddressByParentId(param);
        }
    }
}
