/*
 * Forwards add, list, get and delete requests for data items to the data item service. It hands
 * back the service's results unchanged and keeps no state between calls.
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
    [AppController("/Project/GSD/Data")]
    public class GSDDataItemController
    {
        [AppResource("Project.GSDDataItemService")]
        public Service.IGSDDataItemService ItemService;

        [AppUri("AddItem")]
        public String AddItem([AppParameter] JToken param)
        {
            return ItemService.AddItem(param);
        }

        /// <summary>
        /// GetItemList is typed as a JArray and GetItem as a single JToken. Both pass through from
        /// the service, and this method does not alter them.
        /// </summary>
        [AppUri("GetItemList")]
        public JArray GetItemList([AppParameter] string param)
        {
            return ItemService.GetItemList(param);
        }

        [AppUri("GetItem")]
        public JToken GetItem([AppParameter] string param)
        {
            return ItemService.GetItem(param);
        }

        [AppUri("DeleteItem")]
        public void DeleteItem([AppParameter] string param)
        {
            ItemService.DeleteItem(param);
        }

    }

}
