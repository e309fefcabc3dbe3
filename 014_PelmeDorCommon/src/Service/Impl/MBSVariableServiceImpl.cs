/*
 * Stores and queries variable rows that belong to a parent. Single rows are addressed by their
 * GUID primary key, while the list delete, list read and count filter on parent_id with single
 * quotes doubled. Updates hand the whole deserialized entity to the mapper rather than chosen
 * fields.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSVariableService",Type = typeof(IMBSVariableService))]
    public class MBSVariableServiceImpl : IMBSVariableService
    {
        [AppResource("MBSVariableDbContext")]
        public MBSVariableDbContext VariableDbContext;
        
        [AppResource("MBSVariableMapper")]
        public IMBSVariableMapper VariableMapper;

        public string AddVariable(JToken param)
        {
            string variableId = null;

            MBSVariableEntity entity = param.ToObject<MBSVariableEntity>();
            variableId = Guid.NewGuid().ToString();
            entity.Id = variableId;
            VariableDbContext.Add(entity);
            return variableId;
        }

        public void UpdateVariable(JToken param)
        {
            MBSVariableEntity entity = param.ToObject<MBSVariableEntity>();
            // Every field of the entity, including ones the JSON omits, reaches the mapper; which
            // columns change is decided there.
            VariableMapper.UpdateVariable(entity);
        }

        public void DeleteVariable(string param)
        {
            // Removes one variable by its id, whereas DeleteVariableList below removes by parent.
            VariableDbContext.DeleteByPrimaryKey(param);
        }

        public void DeleteVariableList(string param)
        {
            VariableDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetVariable(string param)
        {
            JToken variableView = null;
            MBSVariableEntity entity = VariableDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                variableView = JObject.FromObject(entity);
            }
            return variableView;
        }

        public JArray GetVariableList(string param)
        {
            JArray variableArray = null;
            // Rows come back sorted by addr_offset, then bit_offset, e.g. (2,1), (0,3), (2,0)
            // return as (0,3), (2,0), (2,1); no rows gives null, not an empty array.
            List<MBSVariableEntity> list = VariableDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY addr_offset, bit_offset");
            if (list!=null&&list.Count>0)
            {
                variableArray = JArray.FromObject(list);
            }
            return variableArray;
        }

        public int GetVariableCount(string param)
        {
            int variableCount = 0;
            // Uses the same parent filter as the list query, so a parent with no variables counts
            // 0.
            variableCount = VariableDbContext.CountByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            return variableCount;
        }
    }
}
