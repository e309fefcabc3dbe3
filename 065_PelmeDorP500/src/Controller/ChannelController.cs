/*
 * Routes the /Channel database requests to the injected channel service, one route per operation,
 * with no logic of its own between the request and the service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// Database routes of the channels; the group and variable routes share the prefix.
    /// </summary>
    [AppController("/Channel")]
    public class ChannelController
    {
        [AppResource("ChannelService")]
        public IChannelService ChannelService;

        /// <summary>
        /// Returns whatever string AddChannel gives back; the route neither checks the parameter
        /// nor changes the result.
        /// </summary>
        [AppUri("AddChannel")]
        public string AddChannel([AppParameter]JToken param)
        {
            return ChannelService.AddChannel(param);
        }

        [AppUri("UpdateChannel")]
        public void UpdateChannel([AppParameter]JToken param)
        {
            ChannelService.UpdateChannel(param);
        }

        /// <summary>
        /// The delete and get routes take a plain string parameter rather than JSON.
        /// DeleteChannelList also takes a single string, whose format the service defines.
        /// </summary>
        [AppUri("DeleteChannel")]
        public void DeleteChannel([AppParameter]string param)
        {
            ChannelService.DeleteChannel(param);
        }

        [AppUri("DeleteChannelList")]
        public void DeleteChannelList([AppParameter]string param)
        {
            ChannelService.DeleteChannelList(param);
        }

        [AppUri("GetChannel")]
        public JToken GetChannel([AppParameter]string param)
        {
            return ChannelService.GetChannel(param);
        }

        /// <summary>
        /// A list read returns the service's JArray as it is, including a null result.
        /// </summary>
        [AppUri("GetChannelList")]
        public JArray GetChannelList([AppParameter]string param)
        {
            return ChannelService.GetChannelList(param);
        }
    }
}
