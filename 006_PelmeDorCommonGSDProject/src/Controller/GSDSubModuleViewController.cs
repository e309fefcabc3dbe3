/*
 * Serves the submodule list view: the JSON query is handed to IGSDSubModuleViewService and its
 * array is returned unchanged, with no validation here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/View/Project/GSD/Sub")]
    public class GSDSubModuleViewController
    {

        [AppResource("Project.GSDSubModuleViewService")]
        public IGSDSubModuleViewService ModuleService;

        [AppUri("GetModuleList")]
        public JArray GetModuleList([AppParameter]JToken param)
        {
            return this.ModuleService.GetModuleList(param);
        }
    }
}
