/*
 * Updates a variable's name, data type, OPC flag and description. It reads VariableId, Name,
 * DataType, OPC and Description from the JSON token and hands them to the injected mapper as
 * separate arguments.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
       Name = "SytavikMQTTVariableObserverService",
       Type = typeof(ISytavikMQTTVariableObserverService)
   )]
    public class SytavikMQTTVariableObserverServiceImpl : ISytavikMQTTVariableObserverService
    {
        [AppResource("SytavikMQTTVariableObserverMapper")]
        public ISytavikMQTTVariableObserverMapper VariableMapper;

        public void UpdateVariable(JToken param)
        {
            // The key read here is VariableId, not Id as in the system-variable observer service.
            string variableId = param.Value<string>("VariableId");
            string name = param.Value<string>("Name");
            string dataType = param.Value<string>("DataType");
            bool opc = param.Value<bool>("OPC");
            string description = param.Value<string>("Description");
            VariableMapper.UpdateVariable(variableId, name, dataType, opc, description);
        }
    }
}
