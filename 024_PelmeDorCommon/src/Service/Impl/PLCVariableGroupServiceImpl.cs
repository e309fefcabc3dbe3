/*
 * Stores PLC variable groups, each under a parent_id and, for the by-area calls, a storage_area.
 * Add, update, single delete and single read use the entity context by whole entity or primary
 * key. The plain group list comes from a mapper, while the by-area list, count and delete build
 * their own WHERE text. Every value put into that text goes through EscapeSql first, and reads
 * give null instead of an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Dao;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IPLCVariableGroupService), Name = "PLCVariableGroupService")]
    public class PLCVariableGroupServiceImpl : IPLCVariableGroupService
    {

        #region 定义
        [AppResource("PLCVariableGroupDbContext")]
        public PLCVariableGroupDbContext GroupDbContext;

        [AppResource("PLCVariableGroupMapper")]
        public IPLCVariableGroupMapper GroupMapper;

        #endregion

        #region 变量分组
        /// <summary>
        /// The new GUID, not any Id in the JSON, becomes the key and the return value.
        /// </summary>
        public String AddGroup(JToken param)
        {
            String result = null;
            PLCVariableGroupEntity entity = param.ToObject<PLCVariableGroupEntity>();
            result = Guid.NewGuid().ToString();
            entity.Id = result;
            this.GroupDbContext.Add(entity);
            return result;
        }

        public void UpdateGroup(JToken param)
        {
            PLCVariableGroupEntity entity = param.ToObject<PLCVariableGroupEntity>();
            this.GroupDbContext.Update(entity);
        }

        public void DeleteGroup(String param)
        {
            this.GroupDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// Deletes all groups under one parent, in every storage area.
        /// </summary>
        public void DeleteGroupList(String param)
        {
            this.GroupDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }
        /// <summary>
        /// ParentId and StorageArea come from the JSON. With ParentId p1 and StorageArea D, the
        /// text becomes parent_id = 'p1' AND storage_area= 'D', and every matching group is
        /// removed.
        /// </summary>
        public void DeleteGroupListByArea(JToken param)
        {
            String parentId = param.Value<String>("ParentId");
            String storageArea = param.Value<String>("StorageArea");
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(EscapeSql(parentId));
            whereSql.Append("' AND storage_area= '");
            whereSql.Append(EscapeSql(storageArea));
            whereSql.Append("'");
            this.GroupDbContext.DeleteByWhere(whereSql.ToString());
        }
        public JToken GetGroup(String param)
        {
            JToken result = null;

            PLCVariableGroupEntity vo = GroupDbContext.SelectByPrimaryKey(param);
            if (vo != null)
            {
                result = JObject.FromObject(vo);
            }
           
            return result;
        }

        public JArray GetGroupList(String param)
        {
            JArray result = null;

            // The list comes from the mapper rather than from a WHERE text built here, so its
            // filter and order are set there.
            List<PLCVariableGroupEntity> dataList = this.GroupMapper.SelectGroupList(param);
            if (dataList != null && dataList.Count > 0)
            {
                result = JArray.FromObject(dataList);
            }

            return result;
        }

        public JArray GetGroupListByArea(JToken param)
        {
            String parentId = param.Value<String>("ParentId");
            String storageArea = param.Value<String>("StorageArea");
            JArray result = null;
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(EscapeSql(parentId));
            whereSql.Append("' AND storage_area = '");
            whereSql.Append(EscapeSql(storageArea));
            // Groups come back sorted by addr_offset, or as null when none match.
            whereSql.Append("' ORDER BY addr_offset");
            List<PLCVariableGroupEntity> dataList = this.GroupDbContext.SelectByWhere(whereSql.ToString());
            if (dataList != null && dataList.Count > 0)
            {
                result = JArray.FromObject(dataList);
            }
            return result;
        }
        public int GetGroupCount(String param)
        {
            int result = 0;
            // Counts every group of the parent across all storage areas.
            result = this.GroupDbContext.CountByWhere("parent_id = '" + EscapeSql(param) + "'");
            return result;
        }
       

        /// <summary>
        /// Uses the same filter as GetGroupListByArea but without the ordering, so this count and
        /// that list cover the same rows.
        /// </summary>
        public int GetGroupCountByArea(JToken param)
        {
            String parentId = param.Value<String>("ParentId");
            String storageArea = param.Value<String>("StorageArea");
            int result = 0;
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(EscapeSql(parentId));
            whereSql.Append("' AND storage_area = '");
            whereSql.Append(EscapeSql(storageArea));
            whereSql.Append("'");
            result = this.GroupDbContext.CountByWhere(whereSql.ToString());
            return result;
        }
        #endregion

        /// <summary>
        /// Doubles each single quote, for example a'b to a''b, so the value stays inside its
        /// quotes. Null is passed back as null.
        /// </summary>
        private static String EscapeSql(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }

}
