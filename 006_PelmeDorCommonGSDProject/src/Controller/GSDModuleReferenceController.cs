/*
 * Forwards module reference requests to the module reference service and returns what it gives
 * back, keeping no state. Adding and the GSD id lookup carry a JSON token, while listing and list
 * delete carry a string.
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
    [AppController("/Project/GSD/Module")]
    public class GSDModuleReferenceController
    {
        [AppResource("Project.GSDModuleReferenceService")]
        public Service.IGSDModuleReferenceService ReferenceService;

        [AppUri("AddReference")]
        public String AddReference([AppParameter] JToken param)
        {
            return ReferenceService.AddReference(param);
        }

        [AppUri("GetReferenceList")]
        public JArray GetReferenceList([AppParameter] string param)
        {
            return ReferenceService.GetReferenceList(param);
        }

        [AppUri("DeleteReferenceList")]
        public void DeleteReferenceList([AppParameter] string param)
        {
            ReferenceService.DeleteReferenceList(param);
        }
        
        /// <summary>
        /// This route returns a single JToken, unlike the JArray from GetReferenceList. The
        /// result's shape here is whatever the service produces.
        /// </summary>
        [AppUri("GetReferenceByGSDId")]
        public JToken GetReferenceByGSDId([AppParameter] JToken param)
        {
            return ReferenceService.GetReferenceByGSDId(param);
        }

    }

}
