/*
 * Keeps submodule records in the injected db context and returns them as JSON. Add creates a GUID
 * id, and GetModuleList lists the children of a parent_id in order_number order. Single reads go
 * by primary key or by the pair parent_id and gsd_id. Text put into WHERE clauses has its single
 * quotes doubled, and reads that find nothing return null.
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
    ///  GSD的子模块的数据模型的表结构
    /// </summary>
    [AppService(Name = "Project.GSDSubModuleService", Type = typeof(IGSDSubModuleService))]
    public class GSDSubModuleServiceImpl : IGSDSubModuleService
    {
        /// <summary>
        ///  GSD的子模块的数据模型的表结构
        /// </summary>
        [AppResource("Project.GSDSubModuleDbContext")]
        public Dao.GSDSubModuleDbContext ModuleDbContext;

        /// <summary>
        ///  添加一个GSD的子模块
        /// </summary>
        public string AddModule(JToken param)
        {
            var retObject = default(string);

            var entity = param.ToObject<PelmeDor.Common.GSD.Entity.GSDSubModuleEntity>();
            // Each call makes a new GUID, which overrides any Id sent in the JSON.
            retObject = Guid.NewGuid().ToString();
            entity.Id = retObject;

            ModuleDbContext.Add(entity);

            return retObject;
        }

        /// <summary>
        ///  获取GSD的子模块集合
        /// </summary>
        public JArray GetModuleList(string param)
        {
            var retObject = default(JArray);

            // Example: parent O'K becomes parent_id = 'O''K' ORDER BY order_number.
            var entityList = ModuleDbContext.SelectByWhere($"parent_id = '{param?.Replace("'", "''")}' ORDER BY order_number");
            // A null result and zero rows both lead to a null return.
            if(entityList != null && entityList.Count > 0)
            {
                retObject = JArray.FromObject(entityList);
            }

            return retObject;
        }

        /// <summary>
        /// 获取一个GSD的子模块
        /// </summary>
        public JToken GetModule(string param)
        {
            JToken retObject = default(JToken);

            var entity = ModuleDbContext.SelectByPrimaryKey(param);
            if(entity != null)
            {
                retObject = JObject.FromObject(entity);
            }

            return retObject;
        }

        /// <summary>
        /// 根据GSD的Id获取GSD的子模块
        /// </summary>
        public JToken GetModuleByGSDId(JToken param)
        {
            JToken retObject = default(JToken);

            // A missing ParentId or GSDId key reads as null and is written as an empty literal,
            // for example gsd_id = ''.
            var parentId = param.Value<string>("ParentId");
            var gsdId = param.Value<string>("GSDId");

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
        ///  删除一个GSD的子模块
        /// </summary>
        public void DeleteModule(string param)
        {
            // Removes the row with this primary key, because nothing in this service deletes by
            // parent.
            ModuleDbContext.DeleteByPrimaryKey(param);
        }
    }
}
