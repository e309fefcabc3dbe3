/*
 * Keeps Ethernet slave-protocol records through an injected ETHProtocolDbContext for inserts,
 * deletes and listing, and an IETHProtocolMapper that updates the slave IP address alone or
 * together with the enable flag. JSON input is mapped onto ETHProtocolEntity or read by field
 * name, and listed rows go back as a JSON array. A record is found by its own id, or, when
 * listing, by the parent id it belongs to, in order_number order.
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
    /// 以太网从站协议数据服务
    /// </summary>
    [AppService(
        Names = new string[] { "ETHProtocolService" },
        Types = new Type[] { typeof(IETHProtocolService) }
    )]
    public class ETHProtocolServiceImpl : IETHProtocolService
    {
        /* ETH协议数据上下文对象 */
        [AppResource("ETHProtocolDbContext")]
        public ETHProtocolDbContext ProtocolDbContext;

        /* ETH协议数据映射器 */
        [AppResource("ETHProtocolMapper")]
        public IETHProtocolMapper ProtocolMapper;

        /// <summary>
        /// 添加ETH协议
        /// </summary>
        /// <param name="param">ETH协议</param>
        /// <returns>ID</returns>
        public string AddProtocol(JToken param)
        {
            string id = null;
            ETHProtocolEntity protocol = param.ToObject<ETHProtocolEntity>();
            // The GUID generated here overrides any Id in the input and is returned so the caller
            // can refer to the new record.
            id = Guid.NewGuid().ToString();
            protocol.Id = id;
            ProtocolDbContext.Add(protocol);

            return id;
        }

        /// <summary>
        /// 更新ETH端口的从站IP地址
        /// </summary>
        /// <param name="param">ETH协议</param>
        public void UpdateIPAddress(JToken param)
        {
            // The update is keyed by ProtocolId; if the field is absent, the mapper receives null.
            string protocolId = param.Value<string>("ProtocolId");
            string ipAddress = param.Value<string>("IPAddress");
            ProtocolMapper.UpdateIPAddress(protocolId, ipAddress);
        }

        /// <summary>
        /// 更新ETH端口的从站IP地址和启用状态
        /// </summary>
        /// <param name="param">ETH协议</param>
        public void UpdateIPAddressAndEnable(JToken param)
        {
            string protocolId = param.Value<string>("ProtocolId");
            string ipAddress = param.Value<string>("IPAddress");
            // The IP address and the enable flag are passed together in one mapper call.
            bool enable = param.Value<bool>("Enable");
            ProtocolMapper.UpdateIPAddressAndEnable(protocolId, ipAddress, enable);
        }

        /// <summary>
        /// 删除ETH协议
        /// </summary>
        public void DeleteProtocol(string param)
        {
            // Deletes by primary key, so param is the protocol's own id, not a parent id.
            ProtocolDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 根据父项Id获取协议列表
        /// </summary>
        /// <param name="param">父项ID</param>
        /// <returns>协议列表</returns>
        public JArray GetProtocolList(string param)
        {
            JArray protocolJArray = null;
            // Null becomes an empty string and quotes are doubled before the id is placed in the
            // clause.
            List<ETHProtocolEntity> protocolList = ProtocolDbContext.SelectByWhere("parent_id = '" + (param ?? "").Replace("'", "''") + "' ORDER BY order_number");
            // An empty result is returned as null.
            if (protocolList != null && protocolList.Count > 0)
            {
                protocolJArray = JArray.FromObject(protocolList);
            }
            return protocolJArray;
        }
    }
}
