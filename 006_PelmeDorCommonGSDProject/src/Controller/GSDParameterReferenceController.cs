/*
 * Forwards parameter reference requests to the reference service and hands back its results
 * unchanged. Adding takes a JSON token, while listing and list delete take a string.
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
    [AppController("/Project/GSD/Parameter")]
    public class GSDParameterReferenceController
    {
        [AppResource("Project.GSDParameterReferenceService")]
        public Service.IGSDParameterReferenceService ReferenceService;

        [AppUri("AddReference")]
        public String AddReference([AppParameter] JToken param)
        {
            return ReferenceService.AddReference(param);
        }

        /// <summary>
        /// The list comes back as a JArray straight from the service, and this method neither
        /// filters nor reorders it.
        /// </summary>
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

    }

}
