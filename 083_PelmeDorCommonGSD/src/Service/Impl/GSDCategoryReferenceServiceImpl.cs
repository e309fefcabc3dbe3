/*
 * Stores and looks up category reference rows through the injected GSDCategoryReferenceDbContext,
 * with JSON tokens going in and out. AddReference stamps a fresh GUID as the row id and returns
 * it. The delete and the lookup build where-clause text keyed on parent_id, and every string value
 * passes through EscapeSql first. A found entity is turned back into a JObject, and a lookup that
 * finds nothing returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Data.SQLite;
using System.Text;
using PelmeDor.Common.GSD.Dao;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDCategoryReferenceService", Type = typeof(IGSDCategoryReferenceService))]
    public class GSDCategoryReferenceServiceImpl : IGSDCategoryReferenceService
    {
        /// <summary>
        /// 分类参考对象操作类
        /// </summary>
        [AppResource("GSDCategoryReferenceDbContext")]
        public GSDCategoryReferenceDbContext ReferenceDbContext;

        /// <summary>
        /// 新增分类参考列表接口
        /// </summary>
        /// <param name="param">新增的分类参考 ParentId Category ProcedureId CategoryId IsInterference</param>
        /// <returns>新增的分类参考列表 RowId ParentId Category ProcedureId CategoryId IsInterference</returns>
        public string AddReference(JToken param)
        {
            string rowId = null;

            // ToObject maps the token's properties onto the entity, and any Id the token carried
            // is then overwritten by the generated GUID, so the caller never chooses the row id.
            GSDCategoryReferenceEntity reference = param.ToObject<GSDCategoryReferenceEntity>();
            //由于rowId非自增，设置一个uuid
            rowId = Guid.NewGuid().ToString();
            // Guid.ToString() gives the 36-character hyphenated form, and this string is the value
            // returned to the caller.
            reference.Id = rowId;
            ReferenceDbContext.Add(reference);

            return rowId;
        }

        /// <summary>
        /// 删除分类参考列表接口
        /// </summary>
        /// <param name="param">分类参考编号</param>
        public void DeleteReferenceList(string param)
        {
            // Removes every reference row under the parent; a null param turns into parent_id = ''
            // because string concatenation treats null as empty.
            ReferenceDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        /// <summary>
        /// 根据分类获取分类参考接口
        /// </summary>
        /// <param name="param">ParentId Category</param>
        /// <returns>分类参考列表 ParentId Category ProcedureId CategoryId IsInterference</returns>
        public JToken GetReferenceByCategory(JToken param)
        {
            JToken result = null;
            string parentId = param.Value<string>("ParentId");
            string category = param.Value<string>("Category");

            StringBuilder strBuilder = new StringBuilder("parent_id = '");
            strBuilder.Append(EscapeSql(parentId));
            strBuilder.Append("'");
            // A missing or empty Category matches rows whose category is either the empty string
            // or NULL, so both stored forms count as "no category".
            if(string.IsNullOrEmpty(category))
            {
                strBuilder.Append(" AND (category = '' OR category IS NULL)");
            }
            else
            {
                strBuilder.Append(" AND category = '");
                strBuilder.Append(EscapeSql(category));
                strBuilder.Append("'");
            }
            GSDCategoryReferenceEntity reference = ReferenceDbContext.SelectOneByWhere(strBuilder.ToString());
            if (reference != null)
            {
                result = JObject.FromObject(reference);
            }

            return result;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal, for
            // example O'Brien becomes O''Brien; null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
