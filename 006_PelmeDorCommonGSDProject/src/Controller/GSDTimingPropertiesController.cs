/*
 * Forwards timing property requests to the timing properties service and returns its results
 * unchanged. Properties are added from a JSON token, and the by-parent read and delete both take a
 * string.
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
    [AppController("/Project/GSD/Timing")]
    public class GSDTimingPropertiesController 
    {
        [AppResource("Project.GSDTimingPropertiesService")]
        public Service.IGSDTimingPropertiesService PropertiesService;

        [AppUri("AddProperties")]
        public String AddProperties([AppParameter] JToken param)
        {
            return PropertiesService.AddProperties(param);
        }

        [AppUri("GetPropertiesByParentId")]
        public JToken GetPropertiesByParentId([AppParameter] string param)
        {
            return PropertiesService.GetPropertiesByParentId(param);
        }

        /// <summary>
        /// Deletion here works only by parent, never by single record, so every delete goes through
        /// the parent-level service method.
        /// </summary>
        [AppUri("DeletePropertiesByParentId")]
        public void DeletePropertiesByParentId([AppParameter] string param)
        {
            PropertiesService.DeletePropertiesByParentId(param);
        }

    }
}
