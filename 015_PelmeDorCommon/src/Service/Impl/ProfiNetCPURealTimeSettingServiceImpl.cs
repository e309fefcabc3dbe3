/*
 * Stores the real-time settings record of a PROFINET CPU through
 * ProfiNetCPURealTimeSettingDbContext, with one record looked up per parent ID. AddSetting inserts
 * a record with a new GUID key. GetSettingByParentId reads it back as a JSON object, and
 * DeleteSettingByParentId removes the rows under that parent.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Registered with the container under the name ProfiNetCPURealTimeSettingService for the
    /// IProfiNetCPURealTimeSettingService interface, which is how callers obtain it.
    /// </summary>
    [AppService(
        Name = "ProfiNetCPURealTimeSettingService", 
        Type = typeof(IProfiNetCPURealTimeSettingService)
    )]
    public class ProfiNetCPURealTimeSettingServiceImpl : IProfiNetCPURealTimeSettingService
    {
        #region Spring托管

        /// <summary>
        /// PROFINET CPU实时设置-数据库上下文
        /// </summary>
        [AppResource("ProfiNetCPURealTimeSettingDbContext")]
        public ProfiNetCPURealTimeSettingDbContext SettingDbContext;
        
        #endregion
        
        /// <summary>
        /// 添加设置
        /// </summary>
        /// <param name="param">传入参数为CPU实时设置节点模型</param>
        /// <returns>返回值为生成的ID</returns>
        public string AddSetting(JToken param)
        {
            // Any Id in the incoming model is replaced by a new GUID, which is returned.
            string result = null;
            ProfiNetCPURealTimeSettingEntity entity = param.ToObject<ProfiNetCPURealTimeSettingEntity>();
            result = Guid.NewGuid().ToString();
            // 初始化数据
            entity.Id = result;
            // 添加数据
            SettingDbContext.Add(entity);
            return result;
        }

        /// <summary>
        /// 获取CPU实时设置
        /// </summary>
        /// <param name="param">传入参数为父亲ID</param>
        /// <returns>返回值为Json对象</returns>
        public JToken GetSettingByParentId(string param)
        {
            // SelectOneByWhere returns a single setting per parent. Null comes back when none
            // exists.
            JToken result = null;
            ProfiNetCPURealTimeSettingEntity entity =
                SettingDbContext.SelectOneByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }
            return result;
        }

        /// <summary>
        /// 删除CPU实时设置
        /// </summary>
        /// <param name="param">传入参数为父亲ID</param>
        public void DeleteSettingByParentId(string param)
        {
            // Deletes by parent_id, removing every setting row under that parent.
            SettingDbContext.DeleteByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
