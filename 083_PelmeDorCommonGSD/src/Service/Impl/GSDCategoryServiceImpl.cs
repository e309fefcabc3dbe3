/*
 * Manages category rows through GSDCategoryDbContext, exchanging data as JSON tokens. AddCategory
 * stamps a new GUID id on the entity before storing it and returns that id. The other methods
 * delete by primary key or by parent_id, or fetch by parent_id, alone or together with gsd_id,
 * building where-clause text with EscapeSql applied to each string value. Fetched entities are
 * converted to JObject or JArray, and callers get null, never an empty array, when nothing is
 * found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text;
using PelmeDor.Common.GSD.Dao;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDCategoryService", Type = typeof(IGSDCategoryService))]
    public class GSDCategoryServiceImpl : IGSDCategoryService
    {
        /// <summary>
        /// 分类对象操作类
        /// </summary>
        [AppResource("GSDCategoryDbContext")]
        public GSDCategoryDbContext CategoryDbContext;

        /// <summary>
        /// 新增分类接口
        /// </summary>
        /// <param name="param">新增的分类  ParentId GSDId MenuId DisplayTextId DefaultValue Sign OrderNumber</param>
        /// <returns>新增的分类编号</returns>
        public string AddCategory(JToken param)
        {
            string result = null;

            // Any Id present in the token is replaced by the GUID generated next, so the returned
            // string is the only way to learn the new row's key.
            GSDCategoryEntity category = param.ToObject<GSDCategoryEntity>();
            //由于categoryId非自增，设置一个uuid
            result = Guid.NewGuid().ToString();
            category.Id = result;
            CategoryDbContext.Add(category);
            
            return result;
        }

        /// <summary>
        /// 删除分类接口
        /// </summary>
        /// <param name="param">分类编号</param>
        public void DeleteCategory(string param)
        {
            // Deletes a single category by its GUID id, whereas DeleteCategoryList removes every
            // category under a parent.
            CategoryDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 删除分类列表接口
        /// </summary>
        /// <param name="param">分类父编号</param>
        public void DeleteCategoryList(string param)
        {
            // A null parent id becomes parent_id = '' through string concatenation, so it only
            // matches rows stored with an empty parent_id.
            CategoryDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        /// <summary>
        /// 根据GSD获取分类接口
        /// </summary>
        /// <param name="param">ParentId GSDId</param>
        /// <returns>分类列表 CategoryId GSDId MenuId DisplayTextId DefaultValue Sign OrderNumber</returns>
        public JToken GetCategoryByGSDId(JToken param)
        {
            JToken result = null;
            string parentId = param.Value<string>("ParentId");
            string gsdId = param.Value<string>("GSDId");
            // Builds parent_id = '<ParentId>' AND gsd_id = '<GSDId>'; a missing property comes
            // back from Value<string> as null, which StringBuilder.Append adds as nothing, so that
            // test becomes = ''.
            StringBuilder strBuilder = new StringBuilder("parent_id = '");
            strBuilder.Append(EscapeSql(parentId));
            strBuilder.Append("' AND gsd_id = '");
            strBuilder.Append(EscapeSql(gsdId));
            strBuilder.Append("'");
            // Only one entity is read, and a null result leaves result null for the caller.
            GSDCategoryEntity category = CategoryDbContext.SelectOneByWhere(strBuilder.ToString());
            if (category != null)
            {
                result = JObject.FromObject(category);
            }

            return result;
        }

        /// <summary>
        /// 获取分类列表接口
        /// </summary>
        /// <param name="param">GSD文件编号</param>
        /// <returns>分类列表 CategoryId GSDId MenuId DisplayTextId DefaultValue Sign OrderNumber</returns>
        public JArray GetCategoryList(string param)
        {
            JArray result = null;

            // The ORDER BY follows the condition so the list comes back sorted by order_number;
            // categories stored with order numbers 3, 1, 2 are returned as 1, 2, 3.
            List<GSDCategoryEntity> categorys = CategoryDbContext.SelectByWhere("parent_id = '" + EscapeSql(param) + "' ORDER BY order_number");
            if (categorys != null && categorys.Count > 0)
            {
                result = JArray.FromObject(categorys);
            }

            // A parent with no categories yields null rather than an empty JArray.
            if (result != null && result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so a value such as A'B is written as A''B and stays inside
            // its SQL literal; null passes through unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
