/*
 * Stores and reads serial-port records through an injected COMPortDbContext, converting between
 * JSON tokens and COMPortEntity objects. Each added record gets a new GUID as its Id, updates take
 * the Id from the incoming JSON, and reads return a JSON object or array, or null when no row is
 * found. The by-type and by-parent queries build SQL WHERE text from their inputs: null becomes an
 * empty string and single quotes are doubled before each value is placed between quotes.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 串口数据服务
    /// </summary>
    [AppService(
        Names = new string[] { "COMPortService" },
        Types = new Type[] { typeof(ICOMPortService) }
    )]
    public class COMPortServiceImpl : ICOMPortService
    {
        /* CPU端口数据上下文对象 */
        [AppResource("COMPortDbContext")]
        public COMPortDbContext PortDbContext;

        /// <summary>
        /// 添加CPU端口
        /// </summary>
        /// <param name="param">CPU端口</param>
        /// <returns>ID</returns>
        public string AddPort(JToken param)
        {
            string id = null;
            COMPortEntity port = param.ToObject<COMPortEntity>();
            // This fresh GUID overwrites any Id carried in the input, and it is the value the
            // caller receives.
            id = Guid.NewGuid().ToString();
            port.Id = id;
            PortDbContext.Add(port);

            return id;
        }

        /// <summary>
        /// 更新CPU端口
        /// </summary>
        /// <param name="param">CPU端口</param>
        public void UpdatePort(JToken param)
        {
            // The Id inside the JSON identifies the row to change, so the input must carry one.
            COMPortEntity port = param.ToObject<COMPortEntity>();
            PortDbContext.Update(port);
        }

        /// <summary>
        /// 查询单个CPU端口
        /// </summary>
        /// <param name="param">端口ID</param>
        /// <returns>CPU端口实体</returns>
        public JToken GetPort(string param)
        {
            JToken port = null;
            // A key with no matching row gives null, as FromObject cannot take a null entity.
            COMPortEntity entity = PortDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                port = JObject.FromObject(entity);
            }
            return port;
        }

        /// <summary>
        /// 根据串口类型查询CPU端口
        /// </summary>
        /// <param name="param">查询条件</param>
        /// <returns>CPU端口</returns>
        public JToken GetPortByType(JToken param)
        {
            JToken port = null;
            string parentId = param.Value<string>("ParentId");
            string portType = param.Value<string>("PortType");
            // Doubling quotes keeps a value such as a'b as the literal 'a''b'. The clause orders
            // rows by order_number, so which row comes back depends on that order.
            COMPortEntity entity = PortDbContext.SelectOneByWhere("parent_id = '" + (parentId ?? "").Replace("'", "''") + "' AND port_type = '" + (portType ?? "").Replace("'", "''") + "' ORDER BY order_number");
            if (entity != null)
            {
                port = JObject.FromObject(entity);
            }
            return port;
        }

        /// <summary>
        /// 根据父项Id获取端口列表
        /// </summary>
        /// <param name="param">父项ID</param>
        /// <returns>端口列表</returns>
        public JArray GetPortList(string param)
        {
            JArray portJArray = null;
            List<COMPortEntity> portList = PortDbContext.SelectByWhere("parent_id = '" + (param ?? "").Replace("'", "''") + "' ORDER BY order_number");
            // When there are no rows, the method returns null rather than an empty array.
            if (portList != null && portList.Count > 0)
            {
                portJArray = JArray.FromObject(portList);
            }
            return portJArray;
        }
    }
}
