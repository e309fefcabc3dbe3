/*
 * Adds, deletes and lists ModBus variable groups via GroupService; there is no update or
 * single-group read here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/ModBusVariableGroup")]
    public class ModBusVariableGroupController
    {
        [AppResource("ModBusVariableGroupService")]
        public IModBusVariableGroupService GroupService;

        [AppUri("AddGroup")]
        public string AddGroup([AppParameter]JToken param)
        {
            return GroupService.AddGroup(param);
        }

        /// <summary>
        /// This does not call the group relation controller, so any relation cleanup after a delete
        /// is left to the service or the caller.
        /// </summary>
        [AppUri("DeleteGroup")]
        public void DeleteGroup([AppParameter]string param)
        {
            GroupService.DeleteGroup(param);
        }

        [AppUri("GetGroupList")]
        public JArray GetGroupList([AppParameter]string param)
        {
            return GroupService.GetGroupList(param);
        }
    }
}
