/*
 * Manages menu rows through an injected database context and exchanges them as JSON. Adding
 * assigns a GUID key and returns it. Reads fetch the sorted children of a parent, one menu by key,
 * or one menu within a parent identified by its order number or its GSD id. Each of these reads
 * gives null when no row matches. Filters are SQL text with quotes doubled in string values, and
 * deletion works by primary key.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Text;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 运行管理器 - 菜单 业务逻辑层
    /// </summary>
    [AppService(Name = "Project.GSDMenuService", Type = typeof(IGSDMenuService))]
    public class GSDMenuServiceImpl : IGSDMenuService
    {
        /// <summary>
        /// Every method uses this without a check, so it must be set first.
        /// </summary>
        [AppResource("Project.GSDMenuDbContext")]
        public GSDMenuDbContext MenuDbContext;

        public string AddMenu(JToken param)
        {
            string id = null;
            // 将JToken转换成为Entity
            GSDMenuEntity entity = param.ToObject<GSDMenuEntity>();

            // 生成Guid做为主键
            id = Guid.NewGuid().ToString();
            // Any Id in the incoming JSON is discarded in favour of the new GUID.
            entity.Id = id;

            // 调用新增数据，并返回主键
            MenuDbContext.Add(entity);

            return id;
        }

        /// <summary>
        /// Returns children sorted by order_number, or null when the parent has none.
        /// </summary>
        public JArray GetMenuList(string param)
        {
            JArray jArray = null;
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            // Doubling quotes turns a'b into a''b so the value cannot close the literal. A null
            // parent id appends nothing.
            whereSql.Append(param?.Replace("'", "''"));
            whereSql.Append("' ORDER BY order_number");
            List<GSDMenuEntity> entityList = MenuDbContext.SelectByWhere(whereSql.ToString());
            if (entityList != null && entityList.Count > 0)
            {
                jArray = JArray.FromObject(entityList);
            }

            return jArray;
        }

        public JToken GetMenu(string param)
        {
            JToken jToken = null;
            // Passes the key as given and turns a missing row into a null result.
            GSDMenuEntity entity = MenuDbContext.SelectByPrimaryKey(param);

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }

        public JToken GetMenuByOrderNumber(JToken param)
        {
            JToken jToken = null;
            string parentId = param.Value<string>("ParentId");
            // If the OrderNumber key is missing, Value<int> returns 0, so such a call searches
            // position 0.
            int orderNumber = param.Value<int>("OrderNumber");
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(parentId?.Replace("'", "''"));
            whereSql.Append("' AND order_number = ");
            // The integer is written without quotes. With ParentId p1 and OrderNumber 3, the
            // filter is parent_id = 'p1' AND order_number = 3.
            whereSql.Append(orderNumber.ToString());
            GSDMenuEntity entity = MenuDbContext.SelectOneByWhere(whereSql.ToString());

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }

        public JToken GetMenuByGSDId(JToken param)
        {
            JToken jToken = null;
            string parentId = param.Value<string>("ParentId");
            string gsdId = param.Value<string>("GSDId");
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(parentId?.Replace("'", "''"));
            whereSql.Append("' AND gsd_id = '");
            // Both string values are quote-doubled. A null GSDId leaves gsd_id = '' in the filter.
            whereSql.Append(gsdId?.Replace("'", "''"));
            whereSql.Append("'");
            GSDMenuEntity entity = MenuDbContext.SelectOneByWhere(whereSql.ToString());

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }

        public void DeleteMenu(string param)
        {
            // Removes only this menu row by its key, not the rows stored under it.
            MenuDbContext.DeleteByPrimaryKey(param);
        }
    }
}
