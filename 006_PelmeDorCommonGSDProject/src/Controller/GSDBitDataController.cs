/*
 * Routes bit data item operations to the bit data service, one service call per route. Each route
 * returns the service result as is, and nothing is cached or checked here.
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
    [AppController("/Project/GSD/Bit/Data")]
    public class GSDBitDataController
    {
        [AppResource("Project.GSDBitDataService")]
        public Service.IGSDBitDataService ItemService;

        /// <summary>
        /// Only this route takes a JSON token. The list, list delete and single delete routes each
        /// take one string, whose meaning the service decides.
        /// </summary>
        [AppUri("AddItem")]
        public String AddItem([AppParameter] JToken param)
        {
            return ItemService.AddItem(param);
        }

        [AppUri("GetItemList")]
        public JArray GetItemList([AppParameter] string param)
        {
            return ItemService.GetItemList(param);
        }

        [AppUri("DeleteItemList")]
        public void DeleteItemList([AppParameter] string param)
        {
            ItemService.DeleteItemList(param);
        }

        [AppUri("DeleteItem")]
        public void DeleteItem([AppParameter] string param)
        {
            ItemService.DeleteItem(param);
        }
    }
}
