/*
 * Stores text references, each under a parent and optionally a category. AddReference maps JSON
 * onto an entity with a new GUID key and saves it via ReferenceDbContext.
 * DeleteReferenceByParentId removes every reference of a parent. GetReferenceByCategory picks one
 * reference of a parent by category, treating a missing or empty category as matching rows whose
 * category is empty or NULL. All conditions are SQL text with quotes doubled by SqlText.Escape.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    [AppService(Name = "Project.GSDTextReferenceService", Type = typeof(IGSDTextReferenceService))]
    /// <summary>
    /// 文本关联数据处理
    /// </summary>
    public class GSDTextReferenceServiceImpl : IGSDTextReferenceService
    {
        /// <summary>
        /// Never assigned here; it must be populated externally.
        /// </summary>
        [AppResource("Project.GSDTextReferenceDbContext")]
        public GSDTextReferenceDbContext ReferenceDbContext;

        /// <summary>
        /// 添加文本关联
        /// </summary>
        /// <param name="param">关联</param>
        /// <returns>添加数据ID</returns>
        public string AddReference(JToken param)
        {
            string id = null;
            // 入参数组装
            GSDTextReferenceEntity inputData = param.ToObject<GSDTextReferenceEntity>();
            // Any Id in the JSON is overwritten with this GUID.
            id = Guid.NewGuid().ToString();
            inputData.Id = id;
            // 添加关联数据
            ReferenceDbContext.Add(inputData);
            // 添加数据成功，返回关联数据主键
            return id;
        }

        /// <summary>
        /// 删除文本关联
        /// </summary>
        /// <param name="param">父ID</param>
        public void DeleteReferenceByParentId(string param)
        {
            // 删除文本关联
            ReferenceDbContext.DeleteByWhere("parent_id = '" + SqlText.Escape(param) + "'");
        }

        /// <summary>
        /// 根据主ID，类型获得文本信息
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本信息</returns>
        public JToken GetReferenceByCategory(JToken param)
        {
            JToken json = null;
            // A missing key yields null; for ParentId this leads to parent_id = '', since
            // StringBuilder.Append(null) adds nothing.
            string parentId = param.Value<string>("ParentId");
            string category = param.Value<string>("Category");
            StringBuilder builder = new StringBuilder("parent_id = '");
            builder.Append(SqlText.Escape(parentId));
            builder.Append("'");
            // 类型为空时获取IS NULL的
            if (string.IsNullOrEmpty(category))
            {
                // Both tests are needed because category = '' does not match NULL in SQL; with
                // ParentId p1 and no category the text is parent_id = 'p1' AND (category = '' OR
                // category IS NULL).
                builder.Append(" AND (category = '' OR category IS NULL)");
            }
            else
            {
                // 通过类型获得信息
                builder.Append(" AND category = '");
                // Category t'x gives parent_id = 'p1' AND category = 't''x'.
                builder.Append(SqlText.Escape(category));
                builder.Append("'");
            }

            GSDTextReferenceEntity data = ReferenceDbContext.SelectOneByWhere(builder.ToString());
            // Only one matching row is returned; none leaves json null.
            if (data != null)
            {
                json = JObject.FromObject(data);
            }
            return json;
        }
    }
}
