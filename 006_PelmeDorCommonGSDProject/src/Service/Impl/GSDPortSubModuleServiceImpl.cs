/*
 * Creates, reads and deletes port submodule records through the injected db context. Adding
 * assigns a new GUID id. Reads work by primary key, by parent_id, or by parent_id together with
 * gsd_id, and quote characters in those values are doubled before they go into the WHERE text. Any
 * read that finds nothing returns null.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    ///  GSD的端口子模块短接点的数据模型的表结构
    /// </summary>
    [AppService(Name = "Project.GSDPortSubModuleService", Type = typeof(IGSDPortSubModuleService))]
    public class GSDPortSubModuleServiceImpl : IGSDPortSubModuleService
    {
        /// <summary>
        ///  GSD的端口子模块短接点的数据模型的表结构
        /// </summary>
        [AppResource("Project.GSDPortSubModuleDbContext")]
        public Dao.GSDPortSubModuleDbContext ModuleDbContext;

        /// <summary>
        ///  添加一个GSD的端口子模块短接点
        /// </summary>
        public string AddModule(JToken param)
        {
            var retObject = default(string);

            var entity = param.ToObject<PelmeDor.Common.GSD.Entity.GSDPortSubModuleEntity>();
            // The generated id replaces any Id the JSON carried, and callers must keep it to use
            // GetModule or DeleteModule later.
            retObject = Guid.NewGuid().ToString();
            entity.Id = retObject;

            ModuleDbContext.Add(entity);

            return retObject;
        }

        /// <summary>
        ///  获取GSD的端口子模块短接点集合
        /// </summary>
        public JArray GetModuleList(string param)
        {
            var retObject = default(JArray);

            // Rows are sorted by order_number, and a null parent id is written as parent_id = ''.
            var entityList = ModuleDbContext.SelectByWhere($"parent_id = '{param?.Replace("'", "''")}' ORDER BY order_number");
            if(entityList != null && entityList.Count > 0)
            {
                retObject = JArray.FromObject(entityList);
            }

            return retObject;
        }

        /// <summary>
        /// 获取一个GSD的端口子模块短接点
        /// </summary>
        public JToken GetModule(string param)
        {
            JToken retObject = default(JToken);

            // A missing row yields null rather than an empty JObject.
            var entity = ModuleDbContext.SelectByPrimaryKey(param);
            if(entity != null)
            {
                retObject = JObject.FromObject(entity);
            }

            return retObject;
        }

        /// <summary>
        /// 根据GSD的Id获取GSD的端口子模块短接点
        /// </summary>
        public JToken GetModuleByGSDId(JToken param)
        {
            JToken retObject = default(JToken);

            var parentId = param.Value<string>("ParentId");
            var gsdId = param.Value<string>("GSDId");

            // Example: ParentId p1 and GSDId g'1 give parent_id = 'p1' AND gsd_id = 'g''1'.
            var whereBuilder = new System.Text.StringBuilder("parent_id = '");
            whereBuilder.Append(parentId?.Replace("'", "''"));
            whereBuilder.Append("' AND gsd_id = '");
            whereBuilder.Append(gsdId?.Replace("'", "''"));
            whereBuilder.Append("'");
            var entity = ModuleDbContext.SelectOneByWhere(whereBuilder.ToString());
            if (entity != null)
            {
                retObject = JObject.FromObject(entity);
            }

            return retObject;
        }

        /// <summary>
        ///  删除一个GSD的端口子模块短接点
        /// </summary>
        public void DeleteModule(string param)
        {
            // Removes one record by id, because this service has no parent-wide delete.
            ModuleDbContext.DeleteByPrimaryKey(param);
        }
    }
}
