/*
 * Endpoints for slave Ethernet ports under "/ProfiNet/Slave/ETH", each relaying one parameter to
 * the injected PortService. Adds and updates take a JToken, while deletes and reads take a string.
 * There are two kinds of update, port and IP address, each in a direct form and a ByParentId form.
 * This class does not decide which fields change; the service does.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/ProfiNet/Slave/ETH")]
    public class ProfiNetSlaveETHPortController
    {
        /// <summary>
        /// Never assigned here, so it must be injected before any endpoint is called, or the call
        /// throws NullReferenceException.
        /// </summary>
        [AppResource("ProfiNetSlaveETHPortService")]
        public IProfiNetSlaveETHPortService PortService;

        [AppUriAttribute("AddPort")]
        public string AddPort([AppParameterAttribute] JToken param)
        {
            return PortService.AddPort(param);
        }

        [AppUriAttribute("UpdatePort")]
        public void UpdatePort([AppParameterAttribute] JToken param)
        {
            PortService.UpdatePort(param);
        }

        /// <summary>
        /// The ByParentId updates also receive the whole JToken, and finding the parent from it is
        /// left to the service.
        /// </summary>
        [AppUriAttribute("UpdatePortByParentId")]
        public void UpdatePortByParentId([AppParameterAttribute] JToken param)
        {
            PortService.UpdatePortByParentId(param);
        }

        [AppUriAttribute("UpdateIPAddress")]
        public void UpdateIPAddress([AppParameterAttribute] JToken param)
        {
            PortService.UpdateIPAddress(param);
        }

        [AppUriAttribute("UpdateIPAddressByParentId")]
        public void UpdateIPAddressByParentId([AppParameterAttribute] JToken param)
        {
            PortService.UpdateIPAddressByParentId(param);
        }

        /// <summary>
        /// DeletePort and DeletePortByParentId return nothing, so any failure reaches the caller
        /// only as an exception thrown by the service.
        /// </summary>
        [AppUriAttribute("DeletePort")]
        public void DeletePort([AppParameterAttribute] string param)
        {
            PortService.DeletePort(param);
        }

        [AppUriAttribute("DeletePortByParentId")]
        public void DeletePortByParentId([AppParameterAttribute] string param)
        {
            PortService.DeletePortByParentId(param);
        }

        [AppUriAttribute("GetPort")]
        public JToken GetPort([AppParameterAttribute] string param)
        {
            return PortService.GetPort(param);
        }

        [AppUriAttribute("GetPortByParentId")]
        public JToken GetPortByParentId([AppParameterAttribute] string param)
        {
            return PortService.GetPortByParentId(param);
        }

    }
}
