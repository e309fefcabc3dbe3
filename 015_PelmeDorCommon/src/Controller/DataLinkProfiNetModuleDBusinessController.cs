/*
 * Passes a delete-module request, given as a string, straight to the injected service; nothing is
 * returned, so failures show only as exceptions.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet")]
    public class DataLinkProfiNetModuleDBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("DataLinkProfiNetModuleDBusinessService")]
        public IDataLinkProfiNetModuleDBusinessService ModuleService;

        #region Business API

        /// <summary>
        /// Shares its controller path with the add, list, get and update module calls of other
        /// controllers here, and its method name stays distinct among them.
        /// </summary>
        [AppUri("DeleteModule")]
        public void DeleteModule([AppParameter]string param)
        {
            ModuleService.DeleteModule(param);
        }

        #endregion
    }
}
