/*
 * Stores, looks up and removes assignment records through the injected db context. Each record
 * gets a fresh GUID as its id when added, and children are grouped by parent_id. Every text value
 * placed in a WHERE clause has its single quotes doubled. Lookups return null, not an empty array
 * or object, when nothing matches.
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
    ///  GSD的分配的数据模型表结构
    /// </summary>
    [AppService(Name = "Project.GSDAssignService", Type = typeof(IGSDAssignService))]
    public class GSDAssignServiceImpl : IGSDAssignService
    {
        /// <summary>
        ///  GSD的分配的数据模型表结构
        /// </summary>
        [AppResource("Project.GSDAssignDbContext")]
        public Dao.GSDAssignDbContext AssignDbContext;

        /// <summary>
        ///  添加一个GSD的分配
        /// </summary>
        public string AddAssign(JToken param)
        {
            var retObject = default(string);

            var entity = param.ToObject<PelmeDor.Common.GSD.Entity.GSDAssignEntity>();
            // A new GUID is generated on every call. Any Id in the incoming JSON is overwritten,
            // so adding the same payload twice gives two rows.
            retObject = Guid.NewGuid().ToString();
            entity.Id = retObject;

            AssignDbContext.Add(entity);

            return retObject;
        }

        /// <summary>
        ///  获取GSD的分配集合
        /// </summary>
        public JArray GetAssignList(string param)
        {
            var retObject = default(JArray);

            // Example: parent id a'b becomes parent_id = 'a''b', and a null id is interpolated as
            // empty text, giving parent_id = ''. Rows come back sorted by order_number.
            var entityList = AssignDbContext.SelectByWhere($"parent_id = '{param?.Replace("'", "''")}' ORDER BY order_number");
            // A null or empty result leaves retObject null.
            if(entityList != null && entityList.Count > 0)
            {
                retObject = JArray.FromObject(entityList);
            }

            return retObject;
        }

        /// <summary>
        /// 根据文本获得一个GSD的分配
        /// </summary>
        public JToken GetAssignByContent(JToken param)
        {
            JToken retObject = default(JToken);

            var parentId = param.Value<string>("ParentId");
            var content = param.Value<string>("Content");

            var whereBuilder = new System.Text.StringBuilder();
            whereBuilder.Append("parent_id = '");
            // Both ParentId and Content must match. A missing JSON key reads as null and is
            // written as ''.
            whereBuilder.Append(parentId?.Replace("'", "''"));
            whereBuilder.Append("' AND content = '");
            whereBuilder.Append(content?.Replace("'", "''"));
            whereBuilder.Append("'");
            var entity = AssignDbContext.SelectOneByWhere(whereBuilder.ToString());
            if (entity != null)
            {
                retObject = JObject.FromObject(entity);
            }

            return retObject;
        }

        /// <summary>
        ///  删除GSD的分配集合
        /// </summary>
        public void DeleteAssignList(string param)
        {
            // Removes every assignment under the parent in one statement, while DeleteAssign
            // removes a single row by id.
            AssignDbContext.DeleteByWhere($"parent_id = '{param?.Replace("'", "''")}'");
        }

        /// <summary>
        ///  删除一个GSD的分配
        /// </summary>
        public void DeleteAssign(string param)
        {
            AssignDbContext.DeleteByPrimaryKey(param);
        }
    }
}
