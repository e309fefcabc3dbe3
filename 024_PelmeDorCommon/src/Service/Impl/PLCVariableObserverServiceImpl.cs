/*
 * Updates a PLC variable's name, OPC flag and description for the observer view by reading them
 * from the JSON and passing them as separate values to the mapper. The key is taken from
 * VariableId, not Id.
 */
using System;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Dao;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IPLCVariableObserverService), Name = "PLCVariableObserverService")]
    public class PLCVariableObserverServiceImpl : IPLCVariableObserverService
    {

        #region 定义
        [AppResource("PLCVariableObserverMapper")]
        public IPLCVariableObserverMapper VariableMapper;
        #endregion

        #region 监控
        public void UpdateVariable(JToken param)
        {
            String id = param.Value<String>("VariableId");
            String name = param.Value<String>("Name");
            // OPC is read as a Boolean, unlike the string fields read around it.
            Boolean OPC = param.Value<Boolean>("OPC");
            String remark = param.Value<String>("Description");
            VariableMapper.UpdateVariable(id, name, OPC,  remark);
        }
        #endregion
    }

}
