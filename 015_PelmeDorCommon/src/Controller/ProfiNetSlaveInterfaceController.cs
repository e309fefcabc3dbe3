/*
 * Endpoints for slave interfaces under "/ProfiNet/Slave", sharing that path with the slave device
 * controller but using different URI names. Each method relays its parameter to InterfaceService.
 * AddInterface and both updates take a JToken, while deletes and reads take a string, and
 * AddInterface returns the service's string.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/ProfiNet/Slave")]
    public class ProfiNetSlaveInterfaceController
    {
        /// <summary>
        /// Must be assigned before use; nothing in this class sets it, so a call while it is null
        /// throws NullReferenceException.
        /// </summary>
        [AppResource("ProfiNetSlaveInterfaceService")]
        public IProfiNetSlaveInterfaceService InterfaceService;

        [AppUriAttribute("AddInterface")]
        public string AddInterface([AppParameterAttribute] JToken param)
        {
            return InterfaceService.AddInterface(param);
        }

        [AppUriAttribute("UpdateInterface")]
        public void UpdateInterface([AppParameterAttribute] JToken param)
        {
            InterfaceService.UpdateInterface(param);
        }

        /// <summary>
        /// Update, delete and read each come in a direct form and a ByParentId form. The two forms
        /// differ only in which service method they call.
        /// </summary>
        [AppUriAttribute("UpdateInterfaceByParentId")]
        public void UpdateInterfaceByParentId([AppParameterAttribute] JToken param)
        {
            InterfaceService.UpdateInterfaceByParentId(param);
        }

        [AppUriAttribute("DeleteInterface")]
        public void DeleteInterface([AppParameterAttribute] string param)
        {
            InterfaceService.DeleteInterface(param);
        }

        [AppUriAttribute("DeleteInterfaceByParentId")]
        public void DeleteInterfaceByParentId([AppParameterAttribute] string param)
        {
            InterfaceService.DeleteInterfaceByParentId(param);
        }

        [AppUriAttribute("GetInterface")]
        public JToken GetInterface([AppParameterAttribute] string param)
        {
            return InterfaceService.GetInterface(param);
        }

        [AppUriAttribute("GetInterfaceByParentId")]
        public JToken GetInterfaceByParentId([AppParameterAttribute] string param)
        {
            return InterfaceService.GetInterfaceByParentId(param);
        }

    }
}
