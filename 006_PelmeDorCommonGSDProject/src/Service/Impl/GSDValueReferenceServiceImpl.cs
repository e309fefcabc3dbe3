/*
 * Adds, reads and deletes value reference records through the injected db context, using parent_id
 * as the link to the owning record. Adding assigns a fresh GUID id. Parent ids have their single
 * quotes doubled before they enter WHERE text.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    ///  GSD的GSD值引用的数据模型的表结构
    /// </summary>
    [AppService(Name = "Project.GSDValueReferenceService", Type = typeof(IGSDValueReferenceService))]
    public class GSDValueReferenceServiceImpl : IGSDValueReferenceService
    {
        /// <summary>
        ///  GSD的GSD值引用的数据模型的表结构
        /// </summary>
        [AppResource("Project.GSDValueReferenceDbContext")]
        public Dao.GSDValueReferenceDbContext ReferenceDbContext;

        /// <summary>
        ///  添加一个GSD的GSD值引用
        /// </summary>
        public string AddReference(JToken param)
        {
            var retObject = default(string);

            var entity = param.ToObject<PelmeDor.Common.GSD.Entity.GSDValueReferenceEntity>();
            // Any Id in the incoming JSON is replaced by this GUID.
            retObject = Guid.NewGuid().ToString();
            entity.Id = retObject;

            ReferenceDbContext.Add(entity);

            return retObject;
        }

        /// <summary>
        ///  删除GSD的GSD值引用
        /// </summary>
        public void DeleteReferenceByParentId(string param)
        {
            // Deletes every reference under the parent, and a null id is written as parent_id =
            // ''.
            ReferenceDbContext.DeleteByWhere($"parent_id = '{param?.Replace("'", "''")}'");
        }

        /// <summary>
        /// 获取一个GSD的GSD值引用
        /// </summary>
        public JToken GetReferenceByParentId(string param)
        {
            JToken retObject = default(JToken);

            // Reads one record for the parent, not a list, and returns null when none is found.
            var entityList = ReferenceDbContext.SelectOneByWhere($"parent_id = '{param?.Replace("'", "''")}'");
            if(entityList != null)
            {
                retObject = JObject.FromObject(entityList);
            }

            return retObject;
        }
    }
}
