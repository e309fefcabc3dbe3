/*
 * Creates, edits, enables or disables, and reads serial-port records, converting between JSON from
 * the caller and ModBusCOMPortEntity rows. Adding, full updates and reads go through the database
 * context, while the enable-flag change goes through the mapper with two extracted values. Both
 * fields are filled from the named resources by the AppResource attribute and are used without
 * null checks, so they must be set before any method runs. A list read returns rows for one parent
 * sorted by order_number.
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
    /// ModBus串口服务
    /// </summary>
    [AppService(Names = new string[] { "ModBusCOMPortService" }, Types = new Type[] { typeof(IModBusCOMPortService) })]
    public class ModBusCOMPortServiceImpl : IModBusCOMPortService
    {
        /// <summary>
        /// ModBus串口数据库上下文
        /// </summary>
        [AppResource("ModBusCOMPortDbContext")]
        public ModBusCOMPortDbContext PortDbContext;

        /// <summary>
        /// ModBus串口映射器
        /// </summary>
        [AppResource("ModBusCOMPortMapper")]
        public IModBusCOMPortMapper PortMapper;
        
        /// <summary>
        /// 添加串口
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回串口Id</returns>
        public string AddPort(JToken param)
        {
            string portId = null;
            ModBusCOMPortEntity port = param.ToObject<ModBusCOMPortEntity>();
            // A fresh GUID always replaces any Id sent in the JSON, so the returned 36-character
            // string is the only key the new row gets.
            portId = Guid.NewGuid().ToString();
            port.Id = portId;
            this.PortDbContext.Add(port);
            return portId;
        }

        /// <summary>
        /// 修改串口
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdatePort(JToken param)
        {
            // ToObject leaves any property missing from the JSON at its default value, and that
            // entity is what gets passed to Update.
            ModBusCOMPortEntity port = param.ToObject<ModBusCOMPortEntity>();
            this.PortDbContext.Update(port);
        }

        /// <summary>
        /// 修改启用状态
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateEnableStatus(JToken param)
        {
            // A missing PortId key gives null and a missing Enable key gives false, so an
            // incomplete request passes enable = false instead of failing here.
            string portId = param.Value<string>("PortId");
            bool enable = param.Value<bool>("Enable");
            this.PortMapper.UpdateEnableStatus(portId, enable);
        }

        /// <summary>
        /// 获取串口
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回串口</returns>
        public JToken GetPort(string param)
        {
            JToken port = null;
            ModBusCOMPortEntity portInfo = this.PortDbContext.SelectByPrimaryKey(param);
            port = JObject.FromObject(portInfo);
            return port;
        }

        /// <summary>
        /// 获取串口列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回串口列表</returns>
        public JArray GetPortList(string param)
        {
            JArray portArray = null;
            // Null becomes an empty string and each single quote is doubled so the value stays one
            // SQL literal; for parent O'X the clause reads parent_id = 'O''X' ORDER BY
            // order_number.
            List<ModBusCOMPortEntity> portList = this.PortDbContext.SelectByWhere("parent_id = '" + (param ?? string.Empty).Replace("'", "''") + "' ORDER BY order_number");
            // When no rows match, the method returns null rather than an empty array, so callers
            // must check for null.
            if (portList != null && portList.Count > 0)
            {
                portArray = JArray.FromObject(portList);
            }
            return portArray;
        }
    }
}
