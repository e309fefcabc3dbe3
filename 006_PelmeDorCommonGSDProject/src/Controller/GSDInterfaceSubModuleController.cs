/*
 * Serves interface sub-module records by forwarding each routed request to the sub-module service
 * and returning its output unchanged. This class adds no checks and keeps nothing between calls.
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
    [AppController("/Project/GSD/Interface/Sub")]
    public class GSDInterfaceSubModuleController 
    {
        [AppResource("Project.GSDInterfaceSubModuleService")]
        public Service.IGSDInterfaceSubModuleService ModuleService;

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
        /// Unlike the get and list routes, the lookup by GSD id takes a JSON token, so a caller may
        /// send a structured value rather than one string. The service alone decides which fields
        /// it reads.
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
