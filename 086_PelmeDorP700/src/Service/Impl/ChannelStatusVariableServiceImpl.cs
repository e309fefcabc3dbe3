/*
 * Handles channel status variables. JSON is mapped to entities for insert and update, and single
 * variables are read or deleted by primary key. Variables tied to a parent can be deleted through
 * the mapper or read back as one JSON object. Inserted variables always get a new GUID id.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Types = new Type[] { typeof(IChannelStatusVariableService) }, Names = new string[] { "ChannelStatusVariableService" })]
    public class ChannelStatusVariableServiceImpl: IChannelStatusVariableService
    {
        [AppResource("ChannelStatusVariableDbContext")]
        public ChannelStatusVariableDbContext VariableDBContext = null;

        [AppResource("ChannelStatusVariableMapper")]
        public IChannelStatusVariableMapper VariableMapper = null;

        public string AddVariable(JToken param)
        {
            string id = null;
            ChannelStatusVariableEntity variableEntity = param.ToObject<ChannelStatusVariableEntity>();
            id = Guid.NewGuid().ToString();
            // Overwrites any Id in the JSON and returns the generated value.
            variableEntity.Id = id;
            this.VariableDBContext.Add(variableEntity);
            return id;
        }

        public void UpdateVariable(JToken param)
        {
            ChannelStatusVariableEntity variableEntity = param.ToObject<ChannelStatusVariableEntity>();
            this.VariableDBContext.Update(variableEntity);
        }

        public void DeleteVariable(string param)
        {
            // Removes one row by primary key, while DeleteVariableByParentId below removes by
            // parent through the mapper.
            this.VariableDBContext.DeleteByPrimaryKey(param);
        }

        public void DeleteVariableByParentId(string param)
        {
            VariableMapper.DeleteVariableByParentId(param);
        }
        public JToken GetVariable(string param)
        {
            JToken jToken = null;
            var VariableEntity = this.VariableDBContext.SelectByPrimaryKey(param);
            if (VariableEntity != null)
            {
                jToken = JObject.FromObject(VariableEntity);
            }
            return jToken;
        }

        public JToken GetVariableByParentId(string param)
        {
            JToken jToken = null;
            // Null becomes empty and single quotes are doubled before the value goes into the
            // quoted literal.
            string parentId = (param ?? string.Empty).Replace("'", "''");
            // Only one entity is returned even if several rows share the parent id; which one is
            // decided by SelectOneByWhere.
            var variableEntity  = this.VariableDBContext.SelectOneByWhere("parent_id = '" + parentId + "'");
            if (variableEntity!=null)
            {
                jToken = JObject.FromObject(variableEntity);
            }
            return jToken;
        }
    }
}
