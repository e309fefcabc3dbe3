/*
 * Forwards 'UpdateChannelList' under '/Actuator/Channel/DI510' to UpdateDI510ChannelListActuator.
 * That service runs the update as a task with a waiting dialog and only logs failures, so nothing
 * is returned.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/Channel/DI510")]
    public class UpdateDI510ChannelListActuateController
    {
        [AppResource("UpdateDI510ChannelListActuator")]
        public IUpdateDI510ChannelListActuator ChannelService;

        [AppUri("UpdateChannelList")]
        public void UpdateChannelList([AppParameter]JToken param)
        {
            ChannelService.UpdateChannelList(param);
        }
    }
}
