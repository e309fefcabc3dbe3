/*
 * Returns the module list that the view mapper selects for the given parameter as a JSON array, or
 * null when the mapper returns null or no rows. The parameter is passed through unchanged.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Types = new Type[] { typeof(IChannelGroupViewService) }, Names = new string[] { "ChannelGroupViewService" })]
    public class ChannelGroupViewServiceImpl : IChannelGroupViewService
    {
        [AppResource("ChannelGroupViewMapper")]
        public IChannelGroupViewMapper ViewMapper = null;

        public JArray GetModuleList(string param)
        {
            JArray jArray = null;
            var channelGroups = this.ViewMapper.SeleteModuleList(param);
            if (channelGroups!=null && channelGroups.Count>0)
            {
                jArray = JArray.FromObject(channelGroups);
            }
            return jArray;
        }
    }
}
