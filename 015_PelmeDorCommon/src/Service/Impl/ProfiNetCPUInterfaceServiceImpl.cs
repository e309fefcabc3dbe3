/*
 * Stores the interface entries of a PROFINET CPU through the injected
 * ProfiNetCPUInterfaceDbContext. AddInterface inserts one row under a new GUID key.
 * GetInterfaceList and DeleteInterfaceList both select rows by parent ID, so a parent's interfaces
 * are read and removed as a set.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET CPU接口接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetCPUInterfaceService", 
        Type = typeof(IProfiNetCPUInterfaceService)
    )]
    public class ProfiNetCPUInterfaceServiceImpl : IProfiNetCPUInterfaceService
    {
        #region Spring托管

        /// <summary>
        /// PROFINET CPU接口-数据库上下文
        /// </summary>
        [AppResource("ProfiNetCPUInterfaceDbContext")]
        public ProfiNetCPUInterfaceDbContext InterfaceDbContext;
        
        #endregion

        /// <summary>
        /// 添加接口
        /// </summary>
        /// <param name="param">传入参数为CPU接口节点模型</param>
        /// <returns>返回值为生成的ID</returns>
        public string AddInterface(JToken param)
        {
            // The JSON model is deserialized and its Id replaced with a new GUID, which is
            // returned so the caller can refer to the new row.
            string result = null;
            ProfiNetCPUInterfaceEntity entity = param.ToObject<ProfiNetCPUInterfaceEntity>();
            result = Guid.NewGuid().ToString();
            // 初始化数据
            entity.Id = result;
            // 添加数据
            InterfaceDbContext.Add(entity);
            return result;
        }

        /// <summary>
        /// 删除接口列表
        /// </summary>
        /// <param name="param">传入参数为父亲ID</param>
        public void DeleteInterfaceList(string param)
        {
            // Removes every interface whose parent_id equals the given ID in a single WHERE-based
            // delete.
            InterfaceDbContext.DeleteByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
        }

        /// <summary>
        /// 获取接口
        /// </summary>
        /// <param name="param">传入参数为父亲ID</param>
        /// <returns>返回值是Json数据中的数组</returns>
        public JArray GetInterfaceList(string param)
        {
            // The filter text is assembled as parent_id = '<escaped id>' ORDER BY order_number, so
            // entries come back sorted by order_number.
            JArray result = null;
            // 查询数据
            StringBuilder buf = new StringBuilder("parent_id = '");
            buf.Append(EscapeSqlValue(param));
            buf.Append("' ORDER BY order_number");
            List<ProfiNetCPUInterfaceEntity> entityList =
                InterfaceDbContext.SelectByWhere(buf.ToString());

            // A null or empty query result leads to a null return rather than an empty array, so
            // callers must test for null.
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
            // Doubling quotes keeps a value such as x'y inside its literal as x''y. A null value
            // stays null and is appended as nothing.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
