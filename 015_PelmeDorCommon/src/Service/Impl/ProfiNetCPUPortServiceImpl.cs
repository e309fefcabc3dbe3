/*
 * Manages the ports of a PROFINET CPU. ProfiNetCPUPortDbContext handles inserts, deletes and
 * reads, either by primary key or by parent ID, and IProfiNetCPUPortMapper writes the editable
 * settings. A port added by AddPort is addressed afterwards by the GUID it returns, in UpdatePort,
 * DeletePort and GetPort. GetPortList and DeletePortList act on all ports of one parent.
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
    /// PROFINET CPU端口接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetCPUPortService", 
        Type = typeof(IProfiNetCPUPortService)
    )]
    public class ProfiNetCPUPortServiceImpl : IProfiNetCPUPortService
    {
        #region Spring托管

        /// <summary>
        /// PROFINET CPU端口-数据库上下文
        /// </summary>
        [AppResource("ProfiNetCPUPortDbContext")]
        public ProfiNetCPUPortDbContext PortDbContext;

        /// <summary>
        /// PROFINET CPU端口-数据库映射对象
        /// </summary>
        [AppResource("ProfiNetCPUPortMapper")]
        public IProfiNetCPUPortMapper PortMapper;
        
        #endregion

        /// <summary>
        /// 添加端口
        /// </summary>
        /// <param name="param">传入参数为端口节点模型</param>
        /// <returns>返回值为生成的ID</returns>
        public string AddPort(JToken param)
        {
            // Overwrites any incoming Id with a new GUID before the insert and returns that GUID.
            string result = null;
            ProfiNetCPUPortEntity entity = param.ToObject<ProfiNetCPUPortEntity>();
            result = Guid.NewGuid().ToString();
            // 初始化数据
            entity.Id = result;
            // 添加数据
            PortDbContext.Add(entity);
            return result;
        }

        /// <summary>
        /// 更新端口
        /// </summary>
        /// <param name="param">传参为端口ID、传输速率、是否监测和是否使能自动协商</param>
        public void UpdatePort(JToken param)
        {   
            // Takes PortId, TransmissionRate, Monitor and EnableAutonegotiation from the JSON and
            // passes them in one mapper call. TransmissionRate stays the string the caller gave.
            string portId = param.Value<string>("PortId");
            string transmissionRate = param.Value<string>("TransmissionRate");
            bool monitor = param.Value<bool>("Monitor");
            bool enableAutonegotiation = param.Value<bool>("EnableAutonegotiation");
            // 更新数据
            PortMapper.UpdatePort(
                portId, 
                transmissionRate, 
                monitor,
                enableAutonegotiation
                );
        }

        /// <summary>
        /// 删除端口
        /// </summary>
        /// <param name="param">传入参数为ID</param>
        public void DeletePort(string param)
        {
            // Deletes the single row keyed by the port ID, unlike DeletePortList, which removes a
            // parent's whole set.
            PortDbContext.DeleteByPrimaryKey(param);
        }
        
        /// <summary>
        /// 删除端口列表
        /// </summary>
        /// <param name="param">传入参数为父亲ID</param>
        public void DeletePortList(string param)
        {
            // WHERE-based delete of all ports with this parent_id; the ID is quote-escaped first.
            PortDbContext.DeleteByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
        }

        /// <summary>
        /// 获取端口
        /// </summary>
        /// <param name="param">传入参数为ID</param>
        /// <returns>返回值是Json数据中的对象</returns>
        public JToken GetPort(string param)
        {
            // Looks the port up by primary key and converts the entity to a JSON object. A missing
            // row gives null.
            JToken result = null;
            ProfiNetCPUPortEntity entity = PortDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }
            return result;
        }

        /// <summary>
        /// 获取端口
        /// </summary>
        /// <param name="param">传入参数为父亲ID</param>
        /// <returns>返回值是Json数据中的数组</returns>
        public JArray GetPortList(string param)
        {
            // Lists a parent's ports ordered by order_number. When the query yields null or no
            // rows, the method returns null rather than an empty array.
            JArray result = null;
            // 查询数据
            StringBuilder buf = new StringBuilder("parent_id = '");
            buf.Append(EscapeSqlValue(param));
            buf.Append("' ORDER BY order_number");
            List<ProfiNetCPUPortEntity> entityList =
                PortDbContext.SelectByWhere(buf.ToString());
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
            // Doubles single quotes so the ID cannot close the literal early. Null passes through.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
