/*
 * Manages PROFINET variable groups through the injected DbContext. Groups are added with a
 * generated GUID key, deleted and read by that key, listed per parent in order_number order, or
 * picked per parent and IO type. WHERE clauses are built by hand from caller strings with single
 * quotes doubled. Reads return JSON, or null when nothing matches.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet变量组数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetVariableGroupService", Type = typeof(IProfiNetVariableGroupService))]
    public class ProfiNetVariableGroupServiceImpl : IProfiNetVariableGroupService
    {
        /// <summary>
        /// 注入DAO
        /// </summary>
        [AppResource("ProfiNetVariableGroupDbContext")]
        public ProfiNetVariableGroupDbContext GroupDbContext;

        public string AddGroup(JToken param)
        {
            string result = null;

            ProfiNetVariableGroupEntity entity = param.ToObject<ProfiNetVariableGroupEntity>();

            // Any Id in the incoming JSON is overwritten by a new GUID string, which is returned
            // as the group's key.
            result = Guid.NewGuid().ToString();
            entity.Id = result;

            this.GroupDbContext.Add(entity);

            return result;
        }

        public void DeleteGroup(string param)
        {
            this.GroupDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetGroup(string param)
        {
            JToken result = null;

            ProfiNetVariableGroupEntity entity = this.GroupDbContext.SelectByPrimaryKey(param);

            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }

        public JArray GetGroupList(string param)
        {
            JArray result = null;
            // For parent g'1 the clause is parent_id = 'g''1' ORDER BY order_number. A null parent
            // gives parent_id = '' ORDER BY order_number.
            var list = this.GroupDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");

            // Only null is checked here, so an empty list is still converted, into an empty
            // JArray.
            if (list != null)
            {
                result = JArray.FromObject(list);
            }

            // The count check turns that empty array into null, so callers never receive an empty
            // array.
            if (result != null && result.Count > 0)
            {
                return result;
            }

            return null;
        }

        public JToken GetGroupByIOType(JToken param)
        {
            JToken result = null;
            // Both keys are required to pick one group. Each is quote-doubled, and a null value
            // becomes an empty literal, so ParentId p and IOType in give parent_id = 'p' AND
            // io_type = 'in'.
            string parentId = param.Value<string>("ParentId");
            string ioType = param.Value<string>("IOType");
            StringBuilder criteria = new StringBuilder();

            criteria.Append("parent_id = '");
            criteria.Append(parentId?.Replace("'", "''"));
            criteria.Append("' AND io_type = '");
            criteria.Append(ioType?.Replace("'", "''"));
            criteria.Append("'");

            // Only one entity is returned, so each parent and IO type pair maps to a single group
            // here.
            ProfiNetVariableGroupEntity entity = this.GroupDbContext.SelectOneByWhere(criteria.ToString());

            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }
    }
}
