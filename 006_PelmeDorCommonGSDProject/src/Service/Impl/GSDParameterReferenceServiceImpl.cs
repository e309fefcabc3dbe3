/*
 * Keeps parameter reference rows through an injected database context and exchanges them as JSON.
 * An add assigns and returns a GUID key. A read returns all references of a parent sorted by
 * order_number, or null if there are none. A delete clears every reference of a parent.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Text;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 运行管理器 - 参数引用 业务逻辑层
    /// </summary>
    [AppService(Name = "Project.GSDParameterReferenceService", Type = typeof(IGSDParameterReferenceService))]
    public class GSDParameterReferenceServiceImpl : IGSDParameterReferenceService
    {
        /// <summary>
        /// Used by every method without a null check, so it must be assigned first.
        /// </summary>
        [AppResource("Project.GSDParameterReferenceDbContext")]
        public GSDParameterReferenceDbContext ReferenceDbContext;

        public string AddReference(JToken param)
        {
            string id = null;
            // 将JToken转换成为Entity
            GSDParameterReferenceEntity entity = param.ToObject<GSDParameterReferenceEntity>();

            // 生成Guid做为主键
            id = Guid.NewGuid().ToString();
            // Discards any Id in the input in favour of the generated GUID.
            entity.Id = id;

            // 调用新增数据，并返回主键
            ReferenceDbContext.Add(entity);

            return id;
        }

        /// <summary>
        /// Gives null instead of an empty JArray when nothing matches.
        /// </summary>
        public JArray GetReferenceList(string param)
        {
            JArray jArray = null;
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            // Doubles single quotes, so a'b is written a''b. A null id appends nothing.
            whereSql.Append(param?.Replace("'", "''"));
            // The sort clause sits inside the filter text, so new conditions must come before it.
            whereSql.Append("' ORDER BY order_number");
            List<GSDParameterReferenceEntity> entityList = ReferenceDbContext.SelectByWhere(whereSql.ToString());
            if (entityList != null && entityList.Count > 0)
            {
                jArray = JArray.FromObject(entityList);
            }

            return jArray;
        }

        public void DeleteReferenceList(string param)
        {
            // 构建 GSDParameterReference对应的删除SQL
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(param?.Replace("'", "''"));
            whereSql.Append("'");
            // Removes by parent id, so all references of the parent go at once.
            ReferenceDbContext.DeleteByWhere(whereSql.ToString());
        }
    }
}
