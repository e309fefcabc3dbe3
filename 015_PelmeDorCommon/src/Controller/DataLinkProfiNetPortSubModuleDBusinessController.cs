/*
 * Passes a delete request for a port sub-module, given as a string, straight to the injected
 * service and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Port/Sub")]
    public class DataLinkProfiNetPortSubModuleDBusinessController
    {
        /// <summary>
        /// Never set in this class; a null field at call time turns the request into a
        /// NullReferenceException.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("DataLinkProfiNetPortSubModuleDBusinessService")]
        public IDataLinkProfiNetPortSubModuleDBusinessService ModuleService;

        #region Business API

        [AppUri("DeleteModule")]
        public void DeleteModule([AppParameter]string param)
        {
            ModuleService.DeleteModule(param);
        }

        #endregion
    }
}
