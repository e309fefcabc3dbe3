/*
 * Forwards value reference requests to IGSDValueReferenceService without checks. References are
 * added from a JSON token, and are looked up and deleted by a parent id string. The lookup returns
 * a single token, not a list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/Project/GSD/Value")]
    public class GSDValueReferenceController
    {

        [AppResource("Project.GSDValueReferenceService")]
        public IGSDValueReferenceService ReferenceService;

        [AppUri("AddReference")]
        public string AddReference([AppParameter]JToken param)
        {
            return this.ReferenceService.AddReference(param);
        }

        /// <summary>
        /// No result is returned, so callers cannot see whether anything matched.
        /// </summary>
        [AppUri("DeleteReferenceByParentId")]
        public void DeleteReferenceByParentId([AppParameter]string param)
        {
            this.ReferenceService.DeleteReferenceByParentId(param);
        }

        [AppUri("GetReferenceByParentId")]
        public JToken GetReferenceByParentId([AppParameter]string param)
        {
            return this.ReferenceService.GetReferenceByParentId(param);
        }
    }
}
