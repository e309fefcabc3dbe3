/*
 * Serves reference records by forwarding each routed call to the reference service and returning
 * its result unchanged. It offers single and list deletes and several lookup styles, all without
 * state or checks here.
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
    /// Other controllers declare this path with different URI names. The menu, module and parameter
    /// reference controllers use longer paths, so their AddReference and GetReferenceList do not
    /// share this one.
    /// </summary>
    [AppController("/Project/GSD")]
    public class GSDReferenceController
    {
        [AppResource("Project.GSDReferenceService")]
        public Service.IGSDReferenceService ReferenceService;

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

        [AppUri("GetReference")]
        public JToken GetReference([AppParameter] string param)
        {
            return ReferenceService.GetReference(param);
        }

        [AppUri("GetReferenceByGSDId")]
        public JToken GetReferenceByGSDId([AppParameter] JToken param)
        {
            return ReferenceService.GetReferenceByGSDId(param);
        }

        /// <summary>
        /// The lookups by GSD id and by offset take a JSON token, while GetReference takes a
        /// string.
        /// </summary>
        [AppUri("GetReferenceByOffset")]
        public JToken GetReferenceByOffset([AppParameter] JToken param)
        {
            return ReferenceService.GetReferenceByOffset(param);
        }
        [AppUri("DeleteReference")]
        public void DeleteReference([AppParameter] string param)
        {
            ReferenceService.DeleteReference(param);
        }
        [AppUri("DeleteReferenceList")]
        public void DeleteReferenceList([AppParameter] string param)
        {
            ReferenceService.DeleteReferenceList(param);
        }
    }
}
