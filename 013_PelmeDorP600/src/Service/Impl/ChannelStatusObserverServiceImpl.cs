/*
 * Forwards a status variable's VariableId, Name, OPC flag and Description from a JSON token to the
 * status observer mapper in a single update call.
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
    [AppService(Name = "ChannelStatusObserverService", Type = typeof(IChannelStatusObserverService))]
    public class ChannelStatusObserverServiceImpl : IChannelStatusObserverService
    {
        [AppResource("ChannelStatusObserverMapper")]
        public IChannelStatusObserverMapper VariableMapper;

        public void UpdateVariable(JToken param)
        {
            //变量ID
            string variableId = param.Value<string>("VariableId");
            //名称
            string name = param.Value<string>("Name");
            //OPC
            Boolean opc = param.Value<Boolean>("OPC");
            //描述
            string description = param.Value<string>("Description");

            VariableMapper.UpdateVariable(variableId, name, opc, description);
        }
    }
}
