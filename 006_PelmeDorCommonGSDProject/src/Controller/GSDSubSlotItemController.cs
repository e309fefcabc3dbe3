/*
 * Exposes subslot item operations through IGSDSubSlotItemService, passing each AppParameter value
 * straight through and returning the service result unchanged. Single and list reads and list
 * deletion take a string, while lookup by subslot number takes a JSON token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/Project/GSD/Sub/Slot")]
    public class GSDSubSlotItemController
    {

        [AppResource("Project.GSDSubSlotItemService")]
        public IGSDSubSlotItemService ItemService;

        [AppUri("AddItem")]
        public string AddItem([AppParameter]JToken param)
        {
            return this.ItemService.AddItem(param);
        }

        [AppUri("GetItemList")]
        public JArray GetItemList([AppParameter]string param)
        {
            return this.ItemService.GetItemList(param);
        }

        [AppUri("GetItem")]
        public JToken GetItem([AppParameter]string param)
        {
            return this.ItemService.GetItem(param);
        }

        [AppUri("GetItemBySubSlotNumber")]
        public JToken GetItemBySubSlotNumber([AppParameter]JToken param)
        {
            return this.ItemService.GetItemBySubSlotNumber(param);
        }

        /// <summary>
        /// Deletion returns nothing, and any exception from the service propagates out of this
        /// method uncaught.
        /// </summary>
        [AppUri("DeleteItemList")]
        public void DeleteItemList([AppParameter]string param)
        {
            this.ItemService.DeleteItemList(param);
        }
    }
}
