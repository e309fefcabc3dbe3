/*
 * Handles family records under /GSD through the GSDFamilyService resource. Adding returns the
 * service's string, and the lookup and the delete both take a parent id string. The lookup returns
 * a single JToken rather than a list. All logic stays in the service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    [AppController("/GSD")]
    public class GSDFamilyController
    {
        [AppResource("GSDFamilyService")]
        public Service.IGSDFamilyService FamilyService;

        [AppUri("AddFamily")]
        public String AddFamily([AppParameter] JToken param)
        {
            return FamilyService.AddFamily(param);
        }

        /// <summary>
        /// 目前一个GSDEntry只能对应一个Family
        /// </summary>
        [AppUri("GetFamilyByParentId")]
        public JToken GetFamilyByParentId([AppParameter] String param)
        {
            return FamilyService.GetFamilyByParentId(param);
        }

        /// <summary>
        /// 通过GSDEntryId的值删除Family
        /// </summary>
        [AppUri("DeleteFamilyByParentId")]
        public void DeleteFamilyByParentId([AppParameter] String param)
        {
            FamilyService.DeleteFamilyByParentId(param);
        }
    }
}
