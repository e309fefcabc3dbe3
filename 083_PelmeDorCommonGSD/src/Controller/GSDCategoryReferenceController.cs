/*
 * Passes category-reference requests under /GSD/Category to the GSDCategoryReferenceService
 * resource. Add returns the service's string, a single string stands for a whole list to delete,
 * and the lookup by category takes and returns JTokens unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    /// <summary>
    /// 这个类用来通过Category获取GSDEntry
    /// </summary>
    [AppController("/GSD/Category")]
    public class GSDCategoryReferenceController
    {
        [AppResource("GSDCategoryReferenceService")]
        public Service.IGSDCategoryReferenceService ReferenceService;

        [AppUri("AddReference")]
        public String AddReference([AppParameter] JToken param)
        {
            return ReferenceService.AddReference(param);
        }

        [AppUri("DeleteReferenceList")]
        public void DeleteReferenceList([AppParameter] String param)
        {
            ReferenceService.DeleteReferenceList(param);
        }

        [AppUri("GetReferenceByCategory")]
        public JToken GetReferenceByCategory([AppParameter] JToken param)
        {
            // Null or malformed input is handed on as it is, and any check happens in the service.
            return ReferenceService.GetReferenceByCategory(param);
        }
    }
}
