/*
 * Handles menu records by passing each routed request straight to the menu service and returning
 * its result. This class keeps no state and makes no checks.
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
    /// Other controllers here share this path, and every one of their URI names differs from the
    /// menu routes.
    /// </summary>
    [AppController("/Project/GSD")]
    public class GSDMenuController
    {
        [AppResource("Project.GSDMenuService")]
        public Service.IGSDMenuService MenuService;

        [AppUri("AddMenu")]
        public String AddMenu([AppParameter] JToken param)
        {
            return MenuService.AddMenu(param);
        }

        [AppUri("GetMenuList")]
        public JArray GetMenuList([AppParameter] string param)
        {
            return MenuService.GetMenuList(param);
        }

        [AppUri("GetMenu")]
        public JToken GetMenu([AppParameter] string param)
        {
            return MenuService.GetMenu(param);
        }

        /// <summary>
        /// The lookups by order number and by GSD id take a JSON token, whereas get, list and
        /// delete take one string. Changing either type changes what a caller must send.
        /// </summary>
        [AppUri("GetMenuByOrderNumber")]
        public JToken GetMenuByOrderNumber([AppParameter] JToken param)
        {
            return MenuService.GetMenuByOrderNumber(param);
        }

        [AppUri("GetMenuByGSDId")]
        public JToken GetMenuByGSDId([AppParameter] JToken param)
        {
            return MenuService.GetMenuByGSDId(param);
        }

        [AppUri("DeleteMenu")]
        public void DeleteMenu([AppParameter] string param)
        {
            MenuService.DeleteMenu(param);
        }

    }

}
