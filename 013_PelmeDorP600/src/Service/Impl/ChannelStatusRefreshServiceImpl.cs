/*
 * Forwards a status variable's VariableId, Name and Description from a JSON token to the status
 * refresh mapper. It sends no OPC flag.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P600.Dao;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "ChannelStatusRefreshService", Type = typeof(IChannelStatusRefreshService))]
    public class ChannelStatusRefreshServiceImpl : IChannelStatusRefreshService
    {
        [AppResource("ChannelStatusRefreshMapper")]
        public IChannelStatusRefreshMapper VariableMapper;

        public void UpdateVariable(JToken param)
        {
            //ID
            string variableId = param.Value<string>("VariableId");
            //名称
            string name = param.Value<string>("Name");
            //描述
            string description = param.Value<string>("Description");

            // Absent keys reach the mapper as null; the method returns nothing.
            VariableMapper.UpdateVariable(variableId, name, description);
        }
    }
}
