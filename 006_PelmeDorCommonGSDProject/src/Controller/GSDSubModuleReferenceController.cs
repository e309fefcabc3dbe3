/*
 * Handles submodule reference requests by passing each argument directly to
 * IGSDSubModuleReferenceService and returning what it gives back. List reads and list deletion are
 * keyed by a single string, while lookup by GSD id takes a JSON token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/Project/GSD/Sub/Module")]
    public class GSDSubModuleReferenceController
    {

        [AppResource("Project.GSDSubModuleReferenceService")]
        public IGSDSubModuleReferenceService ReferenceService;

        [AppUri("AddReference")]
        public string AddReference([AppParameter]JToken param)
        {
            return this.ReferenceService.AddReference(param);
        }

        [AppUri("GetReferenceList")]
        public JArray GetReferenceList([AppParameter]string param)
        {
            return this.ReferenceService.GetReferenceList(param);
        }

        /// <summary>
        /// Returns nothing, so a caller cannot tell how many references were removed.
        /// </summary>
        [AppUri("DeleteReferenceList")]
        public void DeleteReferenceList([AppParameter]string param)
        {
            this.ReferenceService.DeleteReferenceList(param);
        }

        [AppUri("GetReferenceByGSDId")]
        public JToken GetReferenceByGSDId([AppParameter]JToken param)
        {
            return this.ReferenceService.GetReferenceByGSDId(param);
        }
    }
}
