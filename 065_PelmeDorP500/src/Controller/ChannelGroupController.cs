/*
 * Exposes channel group add, delete, get and list under '/Channel', passing each parameter
 * straight to ChannelGroupService. AddGroup returns the service's string result.
 * ChannelVariableController also uses the '/Channel' path, with different URI names.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    [AppController("/Channel")]
    public class ChannelGroupController
    {
        [AppResource("ChannelGroupService")]
        public IChannelGroupService GroupService;

        [AppUri("AddGroup")]
        public string AddGroup([AppParameter]JToken param)
        {
            return GroupService.AddGroup(param);
        }

        [AppUri("DeleteGroup")]
        public void DeleteGroup([AppParameter]string param)
        {
            GroupService.DeleteGroup(param);
        }

        [AppUri("GetGroup")]
        public JToken GetGroup([AppParameter]string param)
        {
            return GroupService.GetGroup(param);
        }

        [AppUri("GetGroupList")]
        public JArray GetGroupList([AppParameter]string param)
        {
            return GroupService.GetGroupList(param);
        }
    }
}
