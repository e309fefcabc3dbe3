/*
 * Updates the OPC flag and description of a system variable. It reads Id, OPC and Description from
 * the JSON token and passes them to the injected mapper as separate arguments.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
       Name = "SytavikMQTTSystemVariableObserverService",
       Type = typeof(ISytavikMQTTSystemVariableObserverService)
   )]
    public class SytavikMQTTSystemVariableObserverServiceImpl : ISytavikMQTTSystemVariableObserverService
    {
        [AppResource("SytavikMQTTSystemVariableObserverMapper")]
        public ISytavikMQTTSystemVariableObserverMapper VariableMapper;

        public void UpdateVariable(JToken param)
        {
            // Only these three fields are read; any other keys in param are ignored.
            string Id = param.Value<string>("Id");
            bool opc = param.Value<bool>("OPC");
            string description = param.Value<string>("Description");
            VariableMapper.UpdateVariable(Id, opc, description);
        }
    }
}
