/*
 * Manages Ethernet port records through an injected ETHPortDbContext for whole-entity work and an
 * IETHPortMapper for single-field updates. Records are grouped by a parent id: all ports of one
 * parent can be listed, deleted or given a new IP address at once, or ports can be changed one at
 * a time by port id. Inputs arrive as JSON and are mapped to ETHPortEntity or read by field name;
 * results go back as JSON, or as null when nothing is found.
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
    /// 以太网端口数据服务
    /// </summary>
    [AppService(
        Names = new string[] { "ETHPortService" },
        Types = new Type[] { typeof(IETHPortService) }
    )]
    public class ETHPortServiceImpl : IETHPortService
    {
        /* ETH端口数据上下文对象 */
        [AppResource("ETHPortDbContext")]
        public ETHPortDbContext PortDbContext;

        /* ETH端口数据映射器 */
        [AppResource("ETHPortMapper")]
        public IETHPortMapper PortMapper;

        /// <summary>
        /// 添加ETH端口
        /// </summary>
        /// <param name="param">ETH端口</param>
        public void AddPort(JToken param)
        {
            string id = null;
            ETHPortEntity port = param.ToObject<ETHPortEntity>();
            // A fresh GUID replaces any Id in the input; the method returns void, so that Id is
            // not passed back to the caller.
            id = Guid.NewGuid().ToString();
            port.Id = id;
            PortDbContext.Add(port);
        }

        /// <summary>
        /// 更新ETH端口
        /// </summary>
        /// <param name="param">ETH端口</param>
        public void UpdatePort(JToken param)
        {
            // The Id inside the JSON decides which row is updated.
            ETHPortEntity port = param.ToObject<ETHPortEntity>();
            PortDbContext.Update(port);
        }

        /// <summary>
        /// 更新ETH端口的IP地址
        /// </summary>
        /// <param name="param">ETH端口</param>
        public void UpdateIPAddress(JToken param)
        {
            // PortId and IPAddress are read by name and passed on as strings, or as null when
            // absent.
            string portId = param.Value<string>("PortId");
            string ipAddress = param.Value<string>("IPAddress");
            PortMapper.UpdateIPAddress(portId, ipAddress);
        }

        /// <summary>
        /// 更新ETH端口的启用状态
        /// </summary>
        /// <param name="param">ETH端口</param>
        public void UpdateEnable(JToken param)
        {
            string portId = param.Value<string>("PortId");
            // Enable is read as a bool, so its JSON value must convert to true or false.
            bool enable = param.Value<bool>("Enable");
            PortMapper.UpdateEnable(portId, enable);
        }

        /// <summary>
        /// 删除ETH端口列表
        /// </summary>
        /// <param name="param">父项Id</param>
        public void DeletePortList(string param)
        {
            // Removes every port whose parent_id equals the input. Null becomes an empty string
            // and single quotes are doubled, so a'b is matched as 'a''b'.
            PortDbContext.DeleteByWhere("parent_id = '" + (param ?? "").Replace("'", "''") + "'");
        }

        /// <summary>
        /// 查询单个ETH端口
        /// </summary>
        /// <param name="param">ETH端口ID</param>
        /// <returns>ETH端口实体</returns>
        public JToken GetPort(string param)
        {
            JToken port = null;
            // An unknown id gives null, as FromObject cannot take a null entity.
            ETHPortEntity entity = PortDbContext.SelectByPrimaryKey(param);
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
            List<ETHPortEntity> portList = PortDbContext.SelectByWhere("parent_id = '" + (param ?? "").Replace("'", "''") + "' ORDER BY order_number");
            // When the parent has no ports, the method returns null, not an empty array.
            if (portList != null && portList.Count > 0)
            {
                portJArray = JArray.FromObject(portList);
            }
            return portJArray;
        }

        /// <summary>
        /// 根据父项Id更新ETH端口的IP地址
        /// </summary>
        /// <param name="param">ETH端口</param>
        public void UpdateIPAddressByParentId(JToken param)
        {
            // The update is keyed by ParentId, so one call targets all the ports of a parent
            // rather than a single port.
            string parentId = param.Value<string>("ParentId");
            string ipAddress = param.Value<string>("IPAddress");
            PortMapper.UpdateIPAddressByParentId(parentId, ipAddress);
        }
    }
}
