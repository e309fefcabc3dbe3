/*
 * Stores and finds text resources through ResourceDbContext. AddResource maps the JSON onto a
 * TextResourceEntity with a new GUID id, and DeleteResource removes by primary key. The list,
 * parent and key lookups build raw WHERE text on parent_id and category, escaping each value with
 * EscapeSqlValue, and return the results as JSON or null. Its "TextResourceService" name matches
 * the AppResource that TextResourceController injects.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelmeDor.Common.TRSM.Dao;
using PelmeDor.Common.TRSM.Entity;

namespace PelmeDor.Common.TRSM.Service.Impl
{
    /// <summary>
    /// 文本应用服务实现
    /// </summary>
    [AppService(Name = "TextResourceService", Type = typeof(ITextResourceService))]
    public class TextResourceServiceImpl : ITextResourceService
    {
        /// <summary>
        /// 文本资源DAO上下文
        /// </summary>
        [AppResource("TextResourceDbContext")]
        public TextResourceDbContext ResourceDbContext;
        
        /// <summary>
        /// 添加文本资源
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本资源Id</returns>
        public string AddResource(JToken param)
        {
            string resourceId = null;
            // A null param throws NullReferenceException here. Unmatched JSON properties are
            // ignored under default settings.
            TextResourceEntity textResource = param.ToObject<TextResourceEntity>();
            // Any Id in the incoming JSON is overwritten, so the returned GUID is the id set on
            // the entity.
            resourceId = Guid.NewGuid().ToString();
            textResource.Id = resourceId;
            ResourceDbContext.Add(textResource);
            return resourceId;
        }

        /// <summary>
        /// 删除文本资源
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteResource(string param)
        {
            // The id goes straight to DeleteByPrimaryKey with no null or empty check.
            ResourceDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取文本资源列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本资源列表</returns>
        public JArray GetResourceList(string param)
        {
            JArray resourceJArray = null;
            // A value a'b becomes parent_id = 'a''b'. A null param becomes parent_id = '' because
            // concatenating null yields an empty string.
            List<TextResourceEntity> resourceList = ResourceDbContext.SelectByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
            // An empty or null list leaves resourceJArray null, so callers get null rather than
            // [].
            if (resourceList != null && resourceList.Count > 0)
            {
                resourceJArray = JArray.FromObject(resourceList);
            }
            if (resourceJArray != null && resourceJArray.Count > 0)
            {
                return resourceJArray;
            }
            return null;
        }

        /// <summary>
        /// 根据父项获取文本资源
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本资源</returns>
        public JToken GetResourceByParentId(string param)
        {
            JToken resource = null;
            // When no row matches, textResource is null and the method returns null.
            TextResourceEntity textResource = ResourceDbContext.SelectOneByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
            if (textResource != null)
            {
                resource = JObject.FromObject(textResource);
            }
            return resource;
        }

        /// <summary>
        /// 根据键获取文本资源
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本资源</returns>
        public JToken GetResourceByKey(JToken param)
        {
            JToken resource = null;
            string parentId = param.Value<string>("ParentId");
            string category = param.Value<string>("Category");
            StringBuilder whereBuilder = new StringBuilder("parent_id = '");
            whereBuilder.Append(EscapeSqlValue(parentId));
            whereBuilder.Append("' AND ");
            // An empty or missing Category matches both empty and NULL category columns.
            // {"ParentId":"p1"} gives parent_id = 'p1' AND (category = '' OR category IS NULL),
            // while Category "x" gives parent_id = 'p1' AND category = 'x'.
            if (string.IsNullOrEmpty(category))
            {
                whereBuilder.Append("(category = '' OR category IS NULL)");
            }
            else
            {
                whereBuilder.Append("category = '");
                whereBuilder.Append(EscapeSqlValue(category));
                whereBuilder.Append("'");
            }
            TextResourceEntity textResource = ResourceDbContext.SelectOneByWhere(whereBuilder.ToString());
            if (textResource != null)
            {
                resource = JObject.FromObject(textResource);
            }
            return resource;
        }

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSqlValue(string value)
        {
            // Each single quote is doubled so the value stays inside its quoted SQL literal. Null
            // stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
