/*
 * Passes a delete request for a sub-module, given as a string, straight to the injected service
 * and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Sub")]
    public class DataLinkProfiNetSubModuleDBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("DataLinkProfiNetSubModuleDBusinessService")]
        public IDataLinkProfiNetSubModuleDBusinessService ModuleService;

        #region Business API

        /// <summary>
        /// Shares the "/Business/ProfiNet/Sub" path with the add, list, get and update calls; the
        /// method names stay distinct.
        /// </summary>
        [AppUri("DeleteModule")]
        public void DeleteModule([AppParameter]string param)
        {
            ModuleService.DeleteModule(param);
        }

        #endregion
    }
}
