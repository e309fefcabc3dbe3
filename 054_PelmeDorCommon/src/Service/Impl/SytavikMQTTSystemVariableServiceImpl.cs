/*
 * Manages system variables grouped under a parent id, converting JSON to
 * SytavikMQTTSystemVariableEntity and back. Inserts, deletes and reads use VariableDbContext,
 * while updates go through VariableMapper. Lists are ordered by order_number and come back null
 * when empty, and one of the list queries keeps only enabled rows.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
        Name = "SytavikMQTTSystemVariableService",
        Type = typeof(ISytavikMQTTSystemVariableService)
    )]
    public class SytavikMQTTSystemVariableServiceImpl : ISytavikMQTTSystemVariableService
    {
        [AppResource("SytavikMQTTSystemVariableDbContext")]
        public SytavikMQTTSystemVariableDbContext VariableDbContext;

        [AppResource("SytavikMQTTSystemVariableMapper")]
        public ISytavikMQTTSystemVariableMapper VariableMapper;
        public string AddVariable(JToken param)
        {
            string Id = null;
            // Any Id in param is overwritten with a new GUID, and that Id is returned.
            SytavikMQTTSystemVariableEntity entity = param.ToObject<SytavikMQTTSystemVariableEntity>();
            Id = Guid.NewGuid().ToString();
            entity.Id = Id;
            VariableDbContext.Add(entity);
            return Id;
        }

        public void UpdateVariable(JToken param)
        {
            SytavikMQTTSystemVariableEntity entity = param.ToObject<SytavikMQTTSystemVariableEntity>();
            // Updates use the mapper, not the DbContext, with the whole entity deserialized from
            // param.
            VariableMapper.UpdateVariable(entity);
        }

        public void DeleteVariable(string param)
        {
            VariableDbContext.DeleteByPrimaryKey(param);
        }

        public void DeleteVariableList(string param)
        {
            // Deletes all variables of one parent in a single statement; quotes are doubled, and a
            // null id matches parent_id = ''.
            VariableDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetVariable(string param)
        {
            JToken variable = null;
            SytavikMQTTSystemVariableEntity entity = VariableDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                variable = JToken.FromObject(entity);
            }

            return variable;
        }

        public JArray GetVariableList(string param)
        {
            JArray variableList = null;
            // Returns every variable of the parent, enabled or not, sorted by order_number; a
            // parent id of a'b is sent as 'a''b'.
            List<SytavikMQTTSystemVariableEntity> entityList = VariableDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");
            if (entityList != null && entityList.Count > 0)
            {
                variableList = JArray.FromObject(entityList);
            }
            return variableList;
        }

        public JArray GetEnableVariableList(string param)
        {
            JArray variableList = null;
            // Adds enable = TRUE to the GetVariableList query, so disabled variables are left out;
            // if every variable is disabled the result is null.
            List<SytavikMQTTSystemVariableEntity> entityList = VariableDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' AND enable = TRUE ORDER BY order_number");
            if (entityList != null && entityList.Count > 0)
            {
                variableList = JArray.FromObject(entityList);
            }
            return variableList;
        }
    }
}
