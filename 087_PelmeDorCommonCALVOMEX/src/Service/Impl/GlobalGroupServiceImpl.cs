/*
 * Exposes create, read, update and delete for variable groups as JSON. The DB context handles
 * adds, deletes and reads, while the mapper carries the field update. Records move as JTokens,
 * converted to and from GlobalGroupEntity with Newtonsoft's ToObject and FromObject. Lookups
 * return null when nothing matches, and the list returns null rather than an empty array when
 * there are no rows. Text filters are built by concatenation after doubling single quotes.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.Common.CALVOMEX.Dao;
using PelmeDor.Common.CALVOMEX.Entity;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "GlobalGroupService", Type = typeof(IGlobalGroupService))]
    public class GlobalGroupServiceImpl: IGlobalGroupService
    {
        [AppResource("GlobalGroupDbContext")]
        public GlobalGroupDbContext GroupDbContext;
        [AppResource("GlobalGroupMapper")]
        public IGlobalGroupMapper GroupMapper;

        public void AddGroup(JToken param)
        {
            // Newtonsoft matches JSON property names to entity members, and properties with no
            // matching member are ignored.
            GlobalGroupEntity entity = param.ToObject<GlobalGroupEntity>();
            GroupDbContext.Add(entity);
        }

        public void UpdateGroup(JToken param)
        {
            // Keys are read exactly as DataId, Name and Description; a missing key leaves that
            // string null.
            string dataId = param.Value<string>("DataId");
            string name = param.Value<string>("Name");
            string desc = param.Value<string>("Description");
            GroupMapper.UpdateGroup(dataId, name, desc);
        }

        public void DeleteGroupByDataId(string param)
        {
            // Doubling quotes keeps a data id such as a'b inside the literal, giving data_id =
            // 'a''b'.
            GroupDbContext.DeleteByWhere("data_id = '" + EscapeSql(param) + "'");
        }
        public void DeleteGroupList()
        {
            // Removes every group row, with no filter.
            GroupDbContext.DeleteAll();
        }
        public JToken GetGroupByDataId(string param)
        {
            JToken record = null;
            // The data id is passed as the primary key value for this lookup.
            GlobalGroupEntity entity = GroupDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                record = JObject.FromObject(entity);
            }
            return record;
        }

        public JToken GetGroupByName(string param)
        {
            JToken record = null;
            // A null name leaves the filter as name = '' because concatenating null adds nothing.
            GlobalGroupEntity entity = GroupDbContext.SelectOneByWhere("name = '" + EscapeSql(param) + "'");
            if (entity != null)
            {
                record = JObject.FromObject(entity);
            }
            return record;
        }

        public JArray GetGroupList()
        {
            JArray list = null;
            // 查询组列表
            List<GlobalGroupEntity> groups = GroupDbContext.SelectAll();
            // Callers must handle null, since a null or empty result set yields null, not an empty
            // JArray.
            if (groups != null && groups.Count > 0)
            {
                list = JArray.FromObject(groups);
            }
            return list;
        }

        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
