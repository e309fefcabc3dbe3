/*
 * Stores and reads PROFINET parameter group rows through the injected
 * ProfiNetArgumentGroupDbContext, which the container fills from the AppResource name before any
 * method is called. AddGroup gives each row a fresh GUID as its key. DeleteGroup removes a row by
 * that key. GetGroupList finds the groups under one parent ID, ordered by gsd_index, and returns
 * them as a JSON array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET参数组接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetArgumentGroupService", 
        Type = typeof(IProfiNetArgumentGroupService)
    )]
    public class ProfiNetArgumentGroupServiceImpl : IProfiNetArgumentGroupService
    {
        #region Spring托管

        /// <summary>
        /// PROFINET参数组表-数据库上下文
        /// </summary>
        [AppResource("ProfiNetArgumentGroupDbContext")]
        public ProfiNetArgumentGroupDbContext GroupDbContext;
        
        #endregion

        /// <summary>
        /// 添加参数组
        /// </summary>
        /// <param name="param">传入参数为组箭节点模型</param>
        /// <returns>返回值为生成的ID</returns>
        public string AddGroup(JToken param)
        {
            // The model is deserialized from the JSON node, and any Id it carried is then
            // overwritten with a new GUID string, so callers cannot choose the key. The same
            // string is returned so the caller can refer to the new row.
            string result = null;
            ProfiNetArgumentGroupEntity entity = param.ToObject<ProfiNetArgumentGroupEntity>();
            result = Guid.NewGuid().ToString();
            // 初始化数据
            entity.Id = result;
            // 添加数据
            GroupDbContext.Add(entity);
            return result;
        }

        /// <summary>
        /// 删除参数组
        /// </summary>
        /// <param name="param">传入参数为ID</param>
        public void DeleteGroup(string param)
        {
            // Removes the row whose primary key equals the ID that AddGroup returned.
            GroupDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取参数组
        /// </summary>
        /// <param name="param">传入参数为父亲ID</param>
        /// <returns>返回值是Json数据中的数组</returns>
        public JArray GetGroupList(string param)
        {
            // The parent ID is joined into a WHERE clause after its quotes are doubled. When no
            // row matches, null is returned instead of an empty array, so callers must check for
            // null.
            JArray result = null;
            // 查询数据
            List<ProfiNetArgumentGroupEntity> entityList =
                GroupDbContext.SelectByWhere("parent_id = '" + EscapeSqlValue(param) + "' ORDER BY gsd_index");
            if (entityList != null && entityList.Count > 0)
            {
                result = JArray.FromObject(entityList);
            }
            // 返回数据
            if (result != null && result.Count > 0)
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so the value stays inside the surrounding quoted literal,
            // e.g. a'b becomes a''b. Null passes through, and concatenating null in C# yields an
            // empty string, so the filter becomes parent_id = ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
