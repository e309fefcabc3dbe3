/*
 * Exposes data length reference operations by handing each AppParameter value directly to
 * IGSDDataLengthReferenceService and returning its answer. Adding returns the service's string
 * result. Deletion works from a data id string, while both lookups take a JSON token as the query.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/Project/GSD/Data/Length")]
    public class GSDDataLengthReferenceController
    {

        /// <summary>
        /// Filled from the "Project.GSDDataLengthReferenceService" resource; every action here
        /// would throw if it were left null.
        /// </summary>
        [AppResource("Project.GSDDataLengthReferenceService")]
        public IGSDDataLengthReferenceService ReferenceService;

        [AppUri("AddReference")]
        public string AddReference([AppParameter]JToken param)
        {
            return this.ReferenceService.AddReference(param);
        }

        [AppUri("DeleteReferenceByDataId")]
        public void DeleteReferenceByDataId([AppParameter]string param)
        {
            this.ReferenceService.DeleteReferenceByDataId(param);
        }

        [AppUri("GetReferenceListByCategory")]
        public JArray GetReferenceListByCategory([AppParameter]JToken param)
        {
            return this.ReferenceService.GetReferenceListByCategory(param);
        }

        [AppUri("GetReferenceByDataId")]
        public JToken GetReferenceByDataId([AppParameter]JToken param)
        {
            return this.ReferenceService.GetReferenceByDataId(param);
        }
    }
}
