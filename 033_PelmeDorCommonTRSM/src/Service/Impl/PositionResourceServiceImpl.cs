/*
 * Serves position resources: rows under a parent id, optionally grouped by category, that can hold
 * one data id at a time. Inserts, primary-key lookups and deletes go through the SQLite context,
 * while writing or clearing data_id goes through the mapper. A resource counts as free when its
 * data_id is '' or NULL: AllocResource stores a data id, and FreeResource sets it back to NULL.
 * Each query builds where-clause text with quotes doubled by EscapeSql and adds the category
 * filter only when one is given. When nothing matches, queries return null rather than an empty
 * object or array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using System.Collections.Generic;
using PelmeDor.Common.TRSM.Dao;
using PelmeDor.Common.TRSM.Entity;
namespace PelmeDor.Common.TRSM.Service.Impl {
   /// <summary>
   /// 位置资源服务实现类
   /// </summary>
   [AppService(Name = "PositionResourceService", Type = typeof(IPositionResourceService))]
   public class PositionResourceServiceImpl : IPositionResourceService {
      /// <summary>
      /// 位置资源数据库操作对象
      /// </summary>
      [AppResource("PositionResourceDbContext")]
      public PositionResourceDbContext ResourceDbContext;
      /// <summary>
      /// 位置资源数据访问对象
      /// </summary>
      [AppResource("PositionResourceMapper")]
      public IPositionResourceMapper ResourceMapper;
      /// <summary>
      /// 转义SQL字符串值
      /// </summary>
      /// <param name="value">值</param>
      /// <returns>转义后的值</returns>
      private static String EscapeSql(String value) {
         // Doubling single quotes keeps a value inside its literal, e.g. A'B becomes A''B. Null
         // passes through, and appending null adds nothing, so a missing field compares against
         // ''.
         return value == null ? null : value.Replace("'", "''");
      }
      /// <summary>
      /// 增加资源对象
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// Name: 名称
      /// OrderNumber: 排序号
      /// Description: 描述
      /// </param>
      public void AddResource(JToken param) {
         String resourceId = null;
         // JSON properties are matched to entity properties by name; any Id in the input is
         // overwritten below.
         PositionResourceEntity entity = param.ToObject<PositionResourceEntity>();
         // A new GUID string of 36 characters fits the VARCHAR(50) key.
         resourceId = Guid.NewGuid().ToString();
         entity.Id = resourceId;
         // The new id is not returned, so callers must find the row again by ParentId, Category
         // and Name through GetResourceByKey.
         ResourceDbContext.Add(entity);
      }
      /// <summary>
      /// 分配资源对象
      /// </summary>
      /// <param name="param">
      /// ResourceId: 资源唯一标识
      /// DataId: 数据唯一标识
      /// </param>
      public void AllocResource(JToken param) {
         // Missing fields come back as null; a null or empty DataId makes the mapper write NULL,
         // the same result as FreeResource.
         String resourceId = param.Value<String>("ResourceId");
         String dataId = param.Value<String>("DataId");
         ResourceMapper.UpdateDataId(resourceId, dataId);
      }
      /// <summary>
      /// 释放资源对象
      /// </summary>
      /// <param name="param">资源唯一标识</param>
      public void FreeResource(String param) {
         // Passing null as the data id makes the row free again, so free-resource queries can
         // return it.
         ResourceMapper.UpdateDataId(param, null);
      }
      /// <summary>
      /// 获取资源
      /// </summary>
      /// <param name="param">资源唯一标识</param>
      /// <returns>资源</returns>
      public JToken GetResource(String param) {
         JToken result = null;
         // Gives null when no row has this primary key.
         PositionResourceEntity entity = ResourceDbContext.SelectByPrimaryKey(param);
         if (entity != null) {
            result = JObject.FromObject(entity);
         }
         return result;
      }
      /// <summary>
      /// 获取自由资源对象
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// </param>
      /// <returns>资源</returns>
      public JToken GetFreeResource(JToken param) {
         String parentId = param.Value<String>("ParentId");
         String category = param.Value<String>("Category");
         JToken result = null;
         StringBuilder wb = new StringBuilder("parent_id = '");
         wb.Append(EscapeSql(parentId));
         wb.Append("'");
         // A null or empty category skips this filter, so free rows of any category under the
         // parent qualify.
         if (category != null && category.Length > 0) {
            wb.Append(" AND category = '");
            wb.Append(EscapeSql(category));
            wb.Append("'");
         }
         // ORDER BY with LIMIT 1 picks the free row with the lowest order_number: with free rows
         // numbered 3, 1 and 2, the row numbered 1 is returned.
         wb.Append(" AND (data_id = '' OR data_id IS NULL) ORDER BY order_number LIMIT 1");
         PositionResourceEntity entity = ResourceDbContext.SelectOneByWhere(wb.ToString());
         if (entity != null) {
            result = JObject.FromObject(entity);
         }
         return result;
      }
      /// <summary>
      /// 通过键获取资源对象
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// Name: 名称
      /// </param>
      /// <returns>资源</returns>
      public JToken GetResourceByKey(JToken param) {
         String parentId = param.Value<String>("ParentId");
         String category = param.Value<String>("Category");
         String name = param.Value<String>("Name");
         JToken result = null;
         StringBuilder wb = new StringBuilder("parent_id = '");
         wb.Append(EscapeSql(parentId));
         wb.Append("'");
         // The category filter is optional, as in GetFreeResource.
         if (category != null && category.Length > 0) {
            wb.Append(" AND category = '");
            wb.Append(EscapeSql(category));
            wb.Append("'");
         }
         // The name is matched exactly; a missing Name becomes name = ''.
         wb.Append(" AND name = '");
         wb.Append(EscapeSql(name));
         wb.Append("'");
         // If several rows match, which one comes back depends on SelectOneByWhere.
         PositionResourceEntity entity = ResourceDbContext.SelectOneByWhere(wb.ToString());
         if (entity != null) {
            result = JObject.FromObject(entity);
         }
         return result;
      }
      /// <summary>
      /// 通过数据唯一标识获取资源
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// DataId: 数据唯一标识
      /// </param>
      /// <returns>资源</returns>
      public JToken GetResourceByDataId(JToken param) {
         String parentId = param.Value<String>("ParentId");
         String category = param.Value<String>("Category");
         String dataId = param.Value<String>("DataId");
         JToken result = null;
         StringBuilder wb = new StringBuilder("parent_id = '");
         wb.Append(EscapeSql(parentId));
         wb.Append("'");
         if (category != null && category.Length > 0) {
            wb.Append(" AND category = '");
            wb.Append(EscapeSql(category));
            wb.Append("'");
         }
         // A missing DataId becomes data_id = ''. That test never matches rows whose data_id is
         // NULL, so it cannot be relied on to find free rows.
         wb.Append(" AND data_id = '");
         wb.Append(EscapeSql(dataId));
         wb.Append("'");
         PositionResourceEntity entity = ResourceDbContext.SelectOneByWhere(wb.ToString());
         if (entity != null) {
            result = JObject.FromObject(entity);
         }
         return result;
      }
      /// <summary>
      /// 获取自由资源列表
      /// </summary>
      /// <param name="param">
      /// ParentId: 父资源唯一标识
      /// Category: 类别
      /// </param>
      /// <returns>资源列表</returns>
      public JArray GetFreeResourceList(JToken param) {
         String parentId = param.Value<String>("ParentId");
         String category = param.Value<String>("Category");
         JArray result = null;
         StringBuilder wb = new StringBuilder("parent_id = '");
         wb.Append(EscapeSql(parentId));
         wb.Append("'");
         if (category != null && category.Length > 0) {
            wb.Append(" AND category = '");
            wb.Append(EscapeSql(category));
            wb.Append("'");
         }
         // Uses the same free test as GetFreeResource, without LIMIT, sorted by ascending
         // order_number.
         wb.Append(" AND (data_id = '' OR data_id IS NULL) ORDER BY order_number");
         List<PositionResourceEntity> entityList = ResourceDbContext.SelectByWhere(wb.ToString());
         // An empty result gives null rather than an empty JArray.
         if (entityList != null && entityList.Count > 0) {
            result = JArray.FromObject(entityList);
         }
         return result;
      }
      /// <summary>
      /// 删除资源列表
      /// </summary>
      /// <param name="param">父资源唯一标识</param>
      public void DeleteResourceList(String param) {
         // Every child row of the parent is deleted, whether allocated or free; a null parent id
         // deletes rows with parent_id ''.
         ResourceDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
      }
      /// <summary>
      /// 清除资源列表
      /// </summary>
      public void ClearResourceList() {
         // Removes every row in the table, with no filter.
         ResourceDbContext.DeleteAll();
      }
   }
}
