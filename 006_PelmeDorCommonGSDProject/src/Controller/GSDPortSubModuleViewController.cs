/*
 * Serves the port submodule list view by forwarding the JSON query token to
 * IGSDPortSubModuleViewService and returning its array with no change or checks.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/View/Project/GSD/Port/Sub")]
    public class GSDPortSubModuleViewController
    {

        [AppResource("Project.GSDPortSubModuleViewService")]
        public IGSDPortSubModuleViewService ModuleService;

        [AppUri("GetModuleList")]
        public JArray GetModuleList([AppParameter]JToken param)
        {
            return this.ModuleService.GetModuleList(param);
        }
    }
}
