/*
 * Exposes MAU type items through routed calls. Each call hands its parameter to the item service
 * and returns whatever that service yields, with no validation or state here.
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
    /// <summary>
    /// The MAU type list controller declares this same path. The item and list URI names do not
    /// overlap, and new routes on either controller must keep it that way.
    /// </summary>
    [AppController("/Project/GSD/MAUType")]
    public class GSDMAUTypeItemController
    {
        [AppResource("Project.GSDMAUTypeItemService")]
        public Service.IGSDMAUTypeItemService ItemService;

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
        /// This lookup by value takes a JSON token, while the plain get and list routes take a
        /// string.
        /// </summary>
        [AppUri("GetItemByValue")]
        public JToken GetItemByValue([AppParameter] JToken param)
        {
            return ItemService.GetItemByValue(param);
        }

        [AppUri("DeleteItemList")]
        public void DeleteItemList([AppParameter] string param)
        {
            ItemService.DeleteItemList(param);
        }

    }

}
