/*
 * Serves module records by forwarding each routed call to the module service and returning its
 * answer as is. The class holds only the service reference.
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
    /// Other controllers in this document share this path, and none of them uses the URI names
    /// declared here.
    /// </summary>
    [AppController("/Project/GSD")]
    public class GSDModuleController
    {
        [AppResource("Project.GSDModuleService")]
        public Service.IGSDModuleService ModuleService;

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
        /// This lookup takes a JSON token rather than a string, which leaves the service to read
        /// whatever fields it needs.
        /// </summary>
        [AppUri("GetModuleByGSDId")]
        public JToken GetModuleByGSDId([AppParameter]JToken param)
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
