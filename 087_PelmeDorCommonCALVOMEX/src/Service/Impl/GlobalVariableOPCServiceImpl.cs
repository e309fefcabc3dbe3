/*
 * Reads DataId and the OPC flag from a JSON record and passes them to the OPC mapper, so only that
 * flag is sent for the variable. The flag is converted to bool by Newtonsoft, and the int result
 * is ignored.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.CALVOMEX.Dao;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "GlobalVariableOPCService", Type = typeof(IGlobalVariableOPCService))]
    public class GlobalVariableOPCServiceImpl: IGlobalVariableOPCService
    {
        [AppResource("GlobalVariableOPCMapper")]
        public IGlobalVariableOPCMapper VariableMapper;

        public void UpdateOPC(JToken param)
        {
            string dataId = param.Value<string>("DataId");
            bool opc = param.Value<bool>("OPC");
            VariableMapper.UpdateOPC(dataId, opc);
        }
    }
}
