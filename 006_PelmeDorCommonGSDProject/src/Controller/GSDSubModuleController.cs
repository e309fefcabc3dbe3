/*
 * Relays sub-module requests to the sub-module service and returns its results unchanged, keeping
 * no state between calls.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using System;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// GSDModuleController uses these same five URI names under a different path.
    /// </summary>
    [AppController("/Project/GSD/Sub")]
    public class GSDSubModuleController 
    {
        [AppResource("Project.GSDSubModuleService")]
        public Service.IGSDSubModuleService ModuleService;

        [AppUri("AddModule")]
        public String AddModule([AppParameter] JToken param)
        {
            return ModuleService.AddModule(param);
        }

        [AppUri("GetModuleList")]
        public JArray GetModuleList([AppParameter] string param)
        {
            return ModuleService.GetModuleList(param);
        }

        [AppUri("GetModule")]
        public JToken GetModule([AppParameter] string param)
        {
            return ModuleService.GetModule(param);
        }
        /// <summary>
        /// The lookup by GSD id takes a JSON token, while the plain get and list routes take a
        /// single string.
        /// </summary>
        [AppUri("GetModuleByGSDId")]
        public JToken GetModuleByGSDId([AppParameter] JToken param)
        {
            return ModuleService.GetModuleByGSDId(param);
        }
        [AppUri("DeleteModule")]
        public void DeleteModule([AppParameter] string param)
        {
            ModuleService.DeleteModule(param);
        }
    }
}
