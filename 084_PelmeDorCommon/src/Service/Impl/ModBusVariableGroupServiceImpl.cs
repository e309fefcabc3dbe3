/*
 * Adds, deletes and lists ModBus variable groups through one database context. Adding assigns a
 * GUID key, deletion is by that key, and the list is filtered by parent and sorted by addr_offset.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.DataBase;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Dao;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBus变量组服务
    /// </summary>
    [AppService(Names = new string[] { "ModBusVariableGroupService" }, Types = new Type[] { typeof(IModBusVariableGroupService) })]
    public class ModBusVariableGroupServiceImpl : IModBusVariableGroupService
    {
        /// <summary>
        /// ModBus变量组数据库上下文
        /// </summary>
        [AppResource("ModBusVariableGroupDbContext")]
        public ModBusVariableGroupDbContext GroupDbContext;
        
        /// <summary>
        /// 添加组
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回组Id</returns>
        public string AddGroup(JToken param)
        {
            string groupId = null;
            ModBusVariableGroupEntity group = param.ToObject<ModBusVariableGroupEntity>();
            // The generated GUID overrides any Id present in the JSON and is returned to the
            // caller.
            groupId = Guid.NewGuid().ToString();
            group.Id = groupId;
            this.GroupDbContext.Add(group);
            return groupId;
        }

        /// <summary>
        /// 删除组
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteGroup(string param)
        {
            // The id is used as the primary key, so one call removes at most one group row.
            this.GroupDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取组列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回组列表</returns>
        public JArray GetGroupList(string param)
        {
            JArray groupArray = null;
            // For parent p the clause reads parent_id = 'p' ORDER BY addr_offset, so groups come
            // back sorted by offset; quotes in the parent id are doubled first.
            List<ModBusVariableGroupEntity> groupList = this.GroupDbContext.SelectByWhere("parent_id = '" + (param ?? string.Empty).Replace("'", "''") + "' ORDER BY addr_offset");
            // When no groups match, the caller receives null rather than an empty array.
            if (groupList != null && groupList.Count > 0)
            {
                groupArray = JArray.FromObject(groupList);
            }
            return groupArray;
        }
    }
}
