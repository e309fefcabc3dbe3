/*
 * Pulls six fields from a JSON variable record and forwards them to the observer variable mapper
 * in one call. It is the only variable update here that passes DefaultValue. Keys must match
 * exactly: DataId, Name, DataType, OPC, DefaultValue and Description.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.CALVOMEX.Dao;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "GlobalVariableObserverService", Type = typeof(IGlobalVariableObserverService))]
    public class GlobalVariableObserverServiceImpl: IGlobalVariableObserverService
    {
        [AppResource("GlobalVariableObserverMapper")]
        public IGlobalVariableObserverMapper VariableMapper;
        public void UpdateVariable(JToken param)
        {
            string dataId = param.Value<string>("DataId");
            string name = param.Value<string>("Name");
            string dataType = param.Value<string>("DataType");
            // OPC is converted to bool, and the string fields are null when their keys are absent.
            bool opc = param.Value<bool>("OPC");
            string defaultValue = param.Value<string>("DefaultValue");
            string desc = param.Value<string>("Description");
            VariableMapper.UpdateVariable(dataId, name, dataType, opc, defaultValue, desc);
        }
    }
}
