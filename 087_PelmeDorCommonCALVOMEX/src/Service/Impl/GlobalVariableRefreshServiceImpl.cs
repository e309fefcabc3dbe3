/*
 * Forwards a variable's DataId, Name and Description from JSON to the refresh mapper. DataType,
 * OPC, default value and address fields in the record are not read, so this path never passes them
 * on.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.CALVOMEX.Dao;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "GlobalVariableRefreshService", Type = typeof(IGlobalVariableRefreshService))]
    public class GlobalVariableRefreshServiceImpl: IGlobalVariableRefreshService
    {
        [AppResource("GlobalVariableRefreshMapper")]
        public IGlobalVariableRefreshMapper VariableMapper;

        public void UpdateVariable(JToken param)
        {
            string dataId = param.Value<string>("DataId");
            string name = param.Value<string>("Name");
            string desc = param.Value<string>("Description");
            VariableMapper.UpdateVariable(dataId, name, desc);
        }
    }
}
