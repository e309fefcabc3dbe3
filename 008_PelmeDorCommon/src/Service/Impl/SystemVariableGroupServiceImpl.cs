/*
 * Stores and reads system variable groups. Adds, and deletes and reads by primary key, go through
 * the group data context. Deletes and reads by parent build a parent_id condition string. Name and
 * description updates go through the group mapper. Reads convert the entity to a JObject and
 * return null when no row matches.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 系统变量分组服务实现
    /// </summary>
    [AppService(Name = "SystemVariableGroupService", Type = typeof(ISystemVariableGroupService))]
    public class SystemVariableGroupServiceImpl : ISystemVariableGroupService
    {
        #region 定义数据库访问资源

        /// <summary>
        /// 系统变量分组数据上下文
        /// </summary>
        [AppResource("SystemVariableGroupDbContext")]
        public SystemVariableGroupDbContext GroupDbContext;

        /// <summary>
        /// 系统变量分组访问组件
        /// </summary>
        [AppResource("SystemVariableGroupMapper")]
        public ISystemVariableGroupMapper GroupMapper;

        #endregion

        #region 定义业务逻辑方法

        /// <summary>
        /// 添加分组
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>Id</returns>
        public string AddGroup(JToken param)
        {
            string id = null;

            //解析参数
            var model = param.ToObject<SystemVariableGroupEntity>();

            //生成Id
            id = Guid.NewGuid().ToString();
            // A fresh GUID always replaces any Id that came in the JSON, so the caller cannot
            // choose the key; the same string is returned.
            model.Id = id;

            //使用数据库模块执行业务逻辑
            GroupDbContext.Add(model);

            return id;
        }

        /// <summary>
        /// 更新分组
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateGroup(JToken param)
        {
            //解析参数
            var groupId = param.Value<string>("GroupId");
            var name = param.Value<string>("Name");
            // Each of the three values is null when its property is missing, and the nulls are
            // passed to the mapper as they are.
            var description = param.Value<string>("Description");

            //调用业务组件执行业务逻辑
            GroupMapper.UpdateGroup(groupId, name, description);
        }

        /// <summary>
        /// 删除分组
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteGroup(string param)
        {
            //使用数据库模块执行业务逻辑
            GroupDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 根据父Id删除分组
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteGroupByParentId(string param)
        {
            //使用数据库模块执行业务逻辑
            GroupDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        /// <summary>
        /// 获取分组
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>分组</returns>
        public JToken GetGroup(string param)
        {
            JToken group = null;

            //使用数据库模块执行业务逻辑
            var model = GroupDbContext.SelectByPrimaryKey(param);

            //判断数据存在并处理数据
            if (model != null)
            {
                // JObject.FromObject serialises the entity's public members into JSON properties.
                group = JObject.FromObject(model);
            }

            return group;
        }

        /// <summary>
        /// 根据父Id获取分组
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>分组</returns>
        public JToken GetGroupByParentId(string param)
        {
            // Single quotes in the parent Id are doubled inside the quoted literal, so a'b becomes
            // parent_id = 'a''b'. A null parent Id concatenates as an empty string, giving
            // parent_id = ''.
            JToken group = null;

            //使用数据库模块执行业务逻辑
            var model = GroupDbContext.SelectOneByWhere("parent_id = '" + param?.Replace("'", "''") + "'");

            //判断数据存在并处理数据
            if (model != null)
            {
                group = JObject.FromObject(model);
            }

            return group;
        }

        #endregion
    }
}
