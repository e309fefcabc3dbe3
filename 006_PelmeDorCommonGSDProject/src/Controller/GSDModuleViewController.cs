/*
 * Serves the module list view: the JSON query token is forwarded to IGSDModuleViewService and the
 * array it builds is returned as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/View/Project/GSD")]
    public class GSDModuleViewController
    {

        [AppResource("Project.GSDModuleViewService")]
        public IGSDModuleViewService ModuleService;

        [AppUri("GetModuleList")]
        public JArray GetModuleList([AppParameter]JToken param)
        {
            return this.ModuleService.GetModuleList(param);
        }
    }
}
