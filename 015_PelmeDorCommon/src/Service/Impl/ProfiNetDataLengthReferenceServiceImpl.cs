/*
 * Manages PROFINET data length reference records, each stored under a generated GUID key and tied
 * to a parent id. Adding goes through the injected DbContext. Deleting and reading use a parent_id
 * WHERE clause built from the caller's string. Reads return a JSON object, or null when no row
 * matches.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Profinet数据长度引用数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetDataLengthReferenceService", Type = typeof(IProfiNetDataLengthReferenceService))]
    public class ProfiNetDataLengthReferenceServiceImpl : IProfiNetDataLengthReferenceService
    {
        /// <summary>
        /// 注入DAO
        /// </summary>
        [AppResource("ProfiNetDataLengthReferenceDbContext")]
        public ProfiNetDataLengthReferenceDbContext ReferenceDbContext;

        public string AddReference(JToken param)
        {
            string result = null;
            ProfiNetDataLengthReferenceEntity entity = param.ToObject<ProfiNetDataLengthReferenceEntity>();

            // Any Id in the incoming JSON is replaced by a fresh GUID string. That GUID is
            // returned as the new record's key.
            result = Guid.NewGuid().ToString();
            entity.Id = result;
            
            this.ReferenceDbContext.Add(entity);

            return result;
        }

        public void DeleteReferenceByParentId(string param)
        {
            // Single quotes are doubled to keep the id inside the literal, so x'y gives parent_id
            // = 'x''y'. A null id becomes parent_id = ''. Every row with that parent is removed.
            this.ReferenceDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetReferenceByParentId(string param)
        {
            JToken result = null;

            // Uses the same parent_id clause as the delete. Only one reference is returned per
            // parent.
            ProfiNetDataLengthReferenceEntity entity = this.ReferenceDbContext.SelectOneByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }
    }
}
