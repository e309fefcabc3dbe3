/*
 * Handles module info records under /GSD/Module through the GSDModuleInfoService resource. AddInfo
 * returns the service's string, while the lookup and the delete both key on a parent id string,
 * and the lookup returns one JToken. No checks are made here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    [AppController("/GSD/Module")]
    public class GSDModuleInfoController
    {
        [AppResource("GSDModuleInfoService")]
        public Service.IGSDModuleInfoService InfoService;

        [AppUri("AddInfo")]
        public String AddInfo([AppParameter] JToken param)
        {
            return InfoService.AddInfo(param);
        }

        /// <summary>
        /// 目前一个Entry只能对应一个Info
        /// </summary>
        [AppUri("GetInfoByParentId")]
        public JToken GetInfoByParentId([AppParameter] String param)
        {
            return InfoService.GetInfoByParentId(param);
        }

        /// <summary>
        /// 通过pGSDEntryId的值删除Info
        /// </summary>
        [AppUri("DeleteInfoByParentId")]
        public void DeleteInfoByParentId([AppParameter] String param)
        {
            InfoService.DeleteInfoByParentId(param);
        }
    }
}
