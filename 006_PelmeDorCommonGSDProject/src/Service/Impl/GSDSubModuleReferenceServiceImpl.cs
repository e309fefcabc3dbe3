/*
 * Manages submodule reference records through the injected db context. Adding stamps each record
 * with a new GUID. Listing and bulk deletion work on parent_id, and a single lookup pairs
 * parent_id with a target column. Values inserted into WHERE text have their single quotes
 * doubled, and empty lookups give null.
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
    ///  GSD的子模块引用的数据模型的表结构
    /// </summary>
    [AppService(Name = "Project.GSDSubModuleReferenceService", Type = typeof(IGSDSubModuleReferenceService))]
    public class GSDSubModuleReferenceServiceImpl : IGSDSubModuleReferenceService
    {
        /// <summary>
        ///  GSD的子模块引用的数据模型的表结构
        /// </summary>
        [AppResource("Project.GSDSubModuleReferenceDbContext")]
        public Dao.GSDSubModuleReferenceDbContext ReferenceDbContext;

        /// <summary>
        ///  添加一个GSD的子模块引用
        /// </summary>
        public string AddReference(JToken param)
        {
            var retObject = default(string);

            var entity = param.ToObject<PelmeDor.Common.GSD.Entity.GSDSubModuleReferenceEntity>();
            // The GUID overwrites any Id from the JSON and is returned to the caller.
            retObject = Guid.NewGuid().ToString();
            entity.Id = retObject;

            ReferenceDbContext.Add(entity);

            return retObject;
        }

        /// <summary>
        ///  获取GSD的子模块引用集合
        /// </summary>
        public JArray GetReferenceList(string param)
        {
            var retObject = default(JArray);

            // Rows for the parent come back in order_number order, and no rows yields null.
            var entityList = ReferenceDbContext.SelectByWhere($"parent_id = '{param?.Replace("'", "''")}' ORDER BY order_number");
            if(entityList != null && entityList.Count > 0)
            {
                retObject = JArray.FromObject(entityList);
            }

            return retObject;
        }

        /// <summary>
        /// 删除GSD的子模块引用
        /// </summary>
        public void DeleteReferenceList(string param)
        {
            // Removes every reference whose parent_id matches, and a null id targets rows with
            // parent_id = ''.
            ReferenceDbContext.DeleteByWhere($"parent_id = '{param?.Replace("'", "''")}'");
        }

        /// <summary>
        /// 根据GSD的Id获取GSD的子模块引用
        /// </summary>
        public JToken GetReferenceByGSDId(JToken param)
        {
            JToken retObject = default(JToken);

            var parentId = param.Value<string>("ParentId");
            var gsdId = param.Value<string>("GSDId");

            var whereBuilder = new System.Text.StringBuilder("parent_id = '");
            whereBuilder.Append(parentId?.Replace("'", "''"));
            // The GSDId value is matched against sub_module_item_target, not against a gsd_id
            // column as in the other services' GSDId lookups.
            whereBuilder.Append("' AND sub_module_item_target = '");
            whereBuilder.Append(gsdId?.Replace("'", "''"));
            whereBuilder.Append("'");
            // Example: ParentId r and GSDId s1 give parent_id = 'r' AND sub_module_item_target =
            // 's1'.
            var entity = ReferenceDbContext.SelectOneByWhere(whereBuilder.ToString());
            if (entity != null)
            {
                retObject = JObject.FromObject(entity);
            }

            return retObject;
        }
    }
}
