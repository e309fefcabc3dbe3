/*
 * Creates network-port communication protocol records for a channel controller through the
 * database module. AddProtocolList calls AddProtocol once per array entry with the same list
 * parameter, so every record gets its ParentId. AddProtocol reads the name, port, IP address,
 * enable flag and order number, and fills in a default name when none is given. It posts these
 * fields to /LOC/ETH/AddProtocol and returns the new ID from the reply, or null when the request
 * fails.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道控制器的网络端口通信协议的增加服务
    /// </summary>
    [AppService(Name = "DataLinkLOCETHProtocolAService", Type = typeof(IDataLinkLOCETHProtocolAService))]
    public class DataLinkLOCETHProtocolAServiceImpl : IDataLinkLOCETHProtocolAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 发送增加参数

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 增加列表

        /// <summary>
        /// 增加通道控制器的网络端口通信协议列表
        /// </summary>
        /// <param name="addProtocolListParam">增加参数</param>
        /// <param name="protocolJArray">通信协议列表</param>
        public void AddProtocolList(JToken addProtocolListParam, JArray protocolJArray)
        {
            log.Debug("添加通道控制器的网络端口通信协议列表...");

            // Entries are added in array order and their returned IDs are discarded. An empty
            // array sends no request.
            foreach (JToken protocolJToken in protocolJArray)
            {
                AddProtocol(addProtocolListParam, protocolJToken);
            }

            log.Debug("添加完成");
        }

        #endregion

        #region 增加通信协议

        /// <summary>
        /// 增加通道控制器的网络端口通信协议
        /// </summary>
        /// <param name="addProtocolParam">增加参数</param>
        /// <param name="protocolJToken">通信协议</param>
        /// <returns>网络端口通信协议ID</returns>
        public string AddProtocol(JToken addProtocolParam, JToken protocolJToken)
        {
            log.Debug("添加通道控制器的网络端口通信协议...");

            string protocolId = null; //返回值

            // Only ParentId comes from the shared parameter. Every other field comes from the
            // protocol entry.
            string parentId = addProtocolParam.Value<string>("ParentId"); //父节点

            string name = protocolJToken.Value<string>("Name"); //名称
            string path = protocolJToken.Value<string>("Path"); //端口号
            string iPAddress = protocolJToken.Value<string>("IPAddress"); //IP地址
            bool enable = protocolJToken.Value<bool>("Enable"); //是否启用
            // A missing OrderNumber reads as 0 and a missing Enable as false.
            int orderNumber = protocolJToken.Value<int>("OrderNumber"); //排序编号

            // A null or empty Name is replaced by a one-based label derived from OrderNumber. For
            // example, OrderNumber 0 gives ip1 and OrderNumber 4 gives ip5, and a missing
            // OrderNumber reads as 0 and also gives ip1.
            if (name == null || name.Length < 1)
            {
                name = "ip" + (orderNumber + 1).ToString();
            }

            #region 调用数据库模块增加通信协议

            log.Debug("调用数据库模块添加通道控制器的网络端口通信协议");

            // Only these six keys are forwarded, so any other field in the entry is dropped.
            JToken addProtocolParam1 = new JObject();
            addProtocolParam1["ParentId"] = parentId;
            addProtocolParam1["Name"] = name;
            addProtocolParam1["Path"] = path;
            addProtocolParam1["IPAddress"] = iPAddress;
            addProtocolParam1["Enable"] = enable;
            addProtocolParam1["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/LOC/ETH/AddProtocol", addProtocolParam1).Success(comIdObject =>
            {
                log.Debug("数据库模块成功添加通道控制器的网络端口通信协议");
                // A reply that is not a string leaves protocolId null.
                protocolId = comIdObject as string;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功添加通道控制器的网络端口通信协议");
            }).Request();

            #endregion

            log.Debug("添加完成");
            // Null means no ID came back. AddProtocolList ignores this value.
            return protocolId;
        }

        #endregion
    }
}
