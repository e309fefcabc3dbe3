/*
 * Updates a variable's name, OPC flag and description from JSON through the mapper, accepting the
 * variable id under either of two keys.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSVariableObserverService",Type = typeof(IMBSVariableObserverService))]
    public class MBSVariableObserverServiceImpl : IMBSVariableObserverService
    {
        [AppResource("MBSVariableObserverMapper")]
        public IMBSVariableObserverMapper VariableMapper;

        public void UpdateVariable(JToken param)
        {
            //更新Name
            string variableId = param.Value<string>("VariableId");
            //兼容模式
            if (variableId == null || variableId.Length < 1)
            {
                // An absent or empty VariableId falls back to Id, so {"Id":"v1","Name":"n"} still
                // updates v1.
                variableId = param.Value<string>("Id");
            }
            string name = param.Value<string>("Name");
            // The JSON key is OPC; its value is passed as the mapper's onlyForOPC argument.
            bool onlyForOPC = param.Value<bool>("OPC");
            string description = param.Value<string>("Description");
            VariableMapper.UpdateVariable(variableId, name, onlyForOPC, description);
        }
        
    }
}
