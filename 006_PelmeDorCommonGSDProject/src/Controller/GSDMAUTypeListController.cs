/*
 * Forwards add, lookup-by-parent and delete requests for MAU type lists to the list service. It
 * returns the service's result untouched and keeps nothing between calls.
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
    [AppController("/Project/GSD/MAUType")]
    public class GSDMAUTypeListController
    {
        [AppResource("Project.GSDMAUTypeListService")]
        public Service.IGSDMAUTypeListService ListService;

        [AppUri("AddList")]
        public String AddList([AppParameter] JToken param)
        {
            return ListService.AddList(param);
        }

        /// <summary>
        /// This route is typed as a JToken rather than a JArray, so its result may be any JSON
        /// shape the service picks.
        /// </summary>
        [AppUri("GetListByParentId")]
        public JToken GetListByParentId([AppParameter] string param)
        {
            return ListService.GetListByParentId(param);
        }

        [AppUri("DeleteList")]
        public void DeleteList([AppParameter] string param)
        {
            ListService.DeleteList(param);
        }

    }

}
