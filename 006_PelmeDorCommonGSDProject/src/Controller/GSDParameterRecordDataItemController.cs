/*
 * Passes parameter record data item requests to the item service and returns its results as they
 * come. The class has no state and makes no checks of its own.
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
    [AppController("/Project/GSD/Parameter/Record/Data")]
    public class GSDParameterRecordDataItemController
    {
        [AppResource("Project.GSDParameterRecordDataItemService")]
        public Service.IGSDParameterRecordDataItemService ItemService;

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

        [AppUri("GetItem")]
        public JToken GetItem([AppParameter] string param)
        {
            return ItemService.GetItem(param);
        }
        /// <summary>
        /// The lookup by index takes a JSON token, not a number, so the service reads the index
        /// from whatever JSON the caller sends.
        /// </summary>
        [AppUri("GetItemByIndex")]
        public JToken GetItemByIndex([AppParameter] JToken param)
        {
            return ItemService.GetItemByIndex(param);
        }
        /// <summary>
        /// This is the only delete route in this controller, and it removes a single item.
        /// </summary>
        [AppUri("DeleteItem")]
        public void DeleteItem([AppParameter] string param)
        {
            ItemService.DeleteItem(param);
        }
    }
}
