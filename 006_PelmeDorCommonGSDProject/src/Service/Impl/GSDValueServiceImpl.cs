/*
 * Stores and reads GSD value records through the injected db context. Adding sets a new GUID id.
 * Values are listed by parent_id, read one at a time by primary key or by parent_id plus gsd_id,
 * and deleted by id. Single quotes in text placed into WHERE clauses are doubled, and empty reads
 * give null.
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
    ///  GSD的GSD值的数据模型的表结构
    /// </summary>
    [AppService(Name = "Project.GSDValueService", Type = typeof(IGSDValueService))]
    public class GSDValueServiceImpl : IGSDValueService
    {
        /// <summary>
        ///  GSD的GSD值的数据模型的表结构
        /// </summary>
        [AppResource("Project.GSDValueDbContext")]
        public Dao.GSDValueDbContext ValueDbContext;

        /// <summary>
        ///  添加一个GSD的GSD值
        /// </summary>
        public string AddValue(JToken param)
        {
            var retObject = default(string);

            var entity = param.ToObject<PelmeDor.Common.GSD.Entity.GSDValueEntity>();
            // This overwrites any Id from the JSON, and the returned GUID is the key used by
            // GetValue and DeleteValue.
            retObject = Guid.NewGuid().ToString();
            entity.Id = retObject;

            ValueDbContext.Add(entity);

            return retObject;
        }

        /// <summary>
        ///  获取GSD的GSD值集合
        /// </summary>
        public JArray GetValueList(string param)
        {
            var retObject = default(JArray);

            // Unlike the order_number-sorted lists in the other services, this query has no ORDER
            // BY, so rows arrive in whatever order the database returns them.
            var entityList = ValueDbContext.SelectByWhere($"parent_id = '{param?.Replace("'", "''")}'");
            if(entityList != null && entityList.Count > 0)
            {
                retObject = JArray.FromObject(entityList);
                return retObject;
            }

            // This line is reached for a null or empty result, so callers get null instead of an
            // empty array.
            return null;
        }

        /// <summary>
        /// 获取一个GSD的GSD值
        /// </summary>
        public JToken GetValue(string param)
        {
            JToken retObject = default(JToken);

            // No row for the id yields null.
            var entity = ValueDbContext.SelectByPrimaryKey(param);
            if(entity != null)
            {
                retObject = JObject.FromObject(entity);
            }

            return retObject;
        }

        /// <summary>
        /// 根据GSD的Id获取GSD的GSD值
        /// </summary>
        public JToken GetValueByGSDId(JToken param)
        {
            JToken retObject = default(JToken);

            var parentId = param.Value<string>("ParentId");
            var gsdId = param.Value<string>("GSDId");

            // Example: ParentId v and GSDId 7 give parent_id = 'v' AND gsd_id = '7'.
            var whereBuilder = new System.Text.StringBuilder("parent_id = '");
            whereBuilder.Append(parentId?.Replace("'", "''"));
            whereBuilder.Append("' AND gsd_id = '");
            whereBuilder.Append(gsdId?.Replace("'", "''"));
            whereBuilder.Append("'");
            var entity = ValueDbContext.SelectOneByWhere(whereBuilder.ToString());
            if (entity != null)
            {
                retObject = JObject.FromObject(entity);
            }

            return retObject;
        }

        /// <summary>
        ///  删除一个GSD的GSD值
        /// </summary>
        public void DeleteValue(string param)
        {
            ValueDbContext.DeleteByPrimaryKey(param);
        }
    }
}
