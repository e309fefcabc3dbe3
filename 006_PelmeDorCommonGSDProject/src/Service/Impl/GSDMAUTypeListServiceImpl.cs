/*
 * Stores MAU type list rows through an injected database context. A list is added under a new GUID
 * key, fetched by its parent id as one JSON object, and deleted by its own primary key.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 运行管理器 - MAU类型列表 业务逻辑层
    /// </summary>
    [AppService(Name = "Project.GSDMAUTypeListService", Type = typeof(IGSDMAUTypeListService))]
    public class GSDMAUTypeListServiceImpl : IGSDMAUTypeListService
    {
        /// <summary>
        /// No method checks this for null, so it must be set before any call.
        /// </summary>
        [AppResource("Project.GSDMAUTypeListDbContext")]
        public GSDMAUTypeListDbContext ListDbContext;

        public string AddList(JToken param)
        {
            string id = null;
            // 将JToken转换成为Entity
            GSDMAUTypeListEntity entity = param.ToObject<GSDMAUTypeListEntity>();

            // 生成Guid做为主键
            id = Guid.NewGuid().ToString();
            entity.Id = id;

            // 调用新增数据，并返回主键
            ListDbContext.Add(entity);

            return id;
        }

        /// <summary>
        /// Despite the local's name, the result is a single JObject or null, never an array.
        /// </summary>
        public JToken GetListByParentId(string param)
        {
            JToken jArray = null;

            StringBuilder sql = new StringBuilder("parent_id = '");
            // Quotes are doubled so the id stays inside the literal, for example x'y becomes x''y.
            sql.Append(param?.Replace("'", "''"));
            sql.Append("'");
            GSDMAUTypeListEntity entity = ListDbContext.SelectOneByWhere(sql.ToString());

            if (entity != null)
            {
                jArray = JObject.FromObject(entity);
            }

            return jArray;
        }

        public void DeleteList(string param)
        {
            // Deletes by primary key rather than parent id, so pass the Id that AddList returned.
            ListDbContext.DeleteByPrimaryKey(param);
        }
    }
}
