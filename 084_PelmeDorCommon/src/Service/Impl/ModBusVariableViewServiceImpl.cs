/*
 * Turns ModBus variable view rows into JSON arrays. Each method asks the mapper for rows by area
 * id or by group id and converts a non-empty list with JArray.FromObject. Both return null, not an
 * empty array, when the mapper gives null or no rows.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Names = new string[] { "ModBusVariableViewService" }, Types = new System.Type[] { typeof(IModBusVariableViewService) })]
    public class ModBusVariableViewServiceImpl : IModBusVariableViewService
    {
        [AppResource("ModBusVariableViewMapper")]
        public IModBusVariableViewMapper VariableViewMapper;

        public JArray GetVariableListByAreaId(string param)
        {
            JArray result = null;
            List<ModBusVariableViewEntity> variables = VariableViewMapper.SelectVariableListByAreaId(param);
            // Example: zero rows from the mapper skip the conversion, so the method returns null
            // and callers must check for it.
            if (variables != null && variables.Count > 0)
            {
                result = JArray.FromObject(variables);
            }
            return result;
        }

        public JArray GetVariableListByGroupId(string param)
        {
            JArray result = null;
            List<ModBusVariableViewEntity> variables = VariableViewMapper.SelectVariableListByGroupId(param);
            // Same rule as the area lookup: a null or empty list leaves result null.
            if (variables != null && variables.Count > 0)
            {
                result = JArray.FromObject(variables);
            }
            return result;
        }
    }
}
