/*
 * Returns the channel list that the view mapper selects for the given parameter as a JSON array.
 * The parameter is passed through unchanged.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Types = new Type[] { typeof(IChannelViewService) }, Names = new string[] { "ChannelViewService" })]
    public class ChannelViewServiceImpl : IChannelViewService
    {
        [AppResource("ChannelViewMapper")]
        public IChannelViewMapper ViewMapper = null;

        public JArray GetChannelList(string param)
        {
            JArray jArray = null;
            var ChannelViewEntity = this.ViewMapper.SelectChannelList(param);
            // A null or empty list is reported as null, so callers must handle null rather than an
            // empty array.
            if (ChannelViewEntity != null && ChannelViewEntity.Count > 0)
            {
                jArray = JArray.FromObject(ChannelViewEntity);
            }
            return jArray;
        }
    }
}
