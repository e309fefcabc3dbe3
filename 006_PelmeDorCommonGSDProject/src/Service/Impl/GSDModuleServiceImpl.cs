/*
 * Manages module rows through an injected database context and presents them as JSON. Adding
 * assigns and returns a GUID key. Reads give the ordered children of a parent, one module by key,
 * or one module under a parent with a given GSD id, each as null when nothing matches. Deletion is
 * by primary key only.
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
    /// 运行管理器 - 模组 业务逻辑层
    /// </summary>
    [AppService(Name = "Project.GSDModuleService", Type = typeof(IGSDModuleService))]
    public class GSDModuleServiceImpl : IGSDModuleService
    {
        /// <summary>
        /// Every method uses this without a check, so it must be assigned before any call.
        /// </summary>
        [AppResource("Project.GSDModuleDbContext")]
        public GSDModuleDbContext ModuleDbContext;

        public string AddModule(JToken param)
        {
            string id = null;
            // 将JToken转换成为Entity
            GSDModuleEntity entity = param.ToObject<GSDModuleEntity>();

            // 生成Guid做为主键
            id = Guid.NewGuid().ToString();
            // Overwrites any Id from the input with the new GUID.
            entity.Id = id;

            // 调用新增数据，并返回主键
            ModuleDbContext.Add(entity);

            return id;
        }

        /// <summary>
        /// Children sorted by order_number, or null when the parent has none.
        /// </summary>
        public JArray GetModuleList(string param)
        {
            JArray jArray = null;
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            // Quote doubling keeps a'b as one literal, written a''b. A null parent appends
            // nothing.
            whereSql.Append(param?.Replace("'", "''"));
            whereSql.Append("' ORDER BY order_number");
            List<GSDModuleEntity> entityList = ModuleDbContext.SelectByWhere(whereSql.ToString());
            if (entityList != null && entityList.Count > 0)
            {
                jArray = JArray.FromObject(entityList);
            }

            return jArray;
        }

        public JToken GetModule(string param)
        {
            JToken jToken = null;
            // Looks up by primary key. A missing row gives null.
            GSDModuleEntity entity = ModuleDbContext.SelectByPrimaryKey(param);

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }

        public JToken GetModuleByGSDId(JToken param)
        {
            JToken jToken = null;
            string parentId = param.Value<string>("ParentId");
            string gsdId = param.Value<string>("GSDId");
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(parentId?.Replace("'", "''"));
            // With ParentId p and GSDId g, the filter reads parent_id = 'p' AND gsd_id = 'g'.
            whereSql.Append("' AND gsd_id = '");
            whereSql.Append(gsdId?.Replace("'", "''"));
            whereSql.Append("'");
            GSDModuleEntity entity = ModuleDbContext.SelectOneByWhere(whereSql.ToString());

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }

        public void DeleteModule(string param)
        {
            // Removes just this row by key. Rows stored under it are untouched here.
            ModuleDbContext.DeleteByPrimaryKey(param);
        }
    }
}
