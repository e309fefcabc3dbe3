/*
 * Creates serial-port communication protocol records for a channel controller through the database
 * module. AddProtocolList walks an array of protocol entries and calls AddProtocol for each one,
 * passing the same list parameter so every record gets the same ParentId. AddProtocol copies the
 * port settings field by field into a new JSON object and posts it to /LOC/COM/AddProtocol. It
 * returns the new protocol ID taken from the reply, or null when the request fails.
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
    /// 通道控制器的串行端口通信协议的增加服务
    /// </summary>
    [AppService(Name = "DataLinkLOCCOMProtocolAService", Type = typeof(IDataLinkLOCCOMProtocolAService))]
    public class DataLinkLOCCOMProtocolAServiceImpl : IDataLinkLOCCOMProtocolAService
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
        /// 增加通道控制器的串行端口通信协议列表
        /// </summary>
        /// <param name="addProtocolListParam">增加参数</param>
        /// <param name="protocolJArray">通信协议列表</param>
        public void AddProtocolList(JToken addProtocolListParam, JArray protocolJArray)
        {
            log.Debug("添加通道控制器的串行端口通信协议列表...");

            // Entries are added one at a time in array order, and the IDs that AddProtocol returns
            // are discarded. An empty array sends no request.
            foreach (JToken protocolJToken in protocolJArray)
            {
                AddProtocol(addProtocolListParam, protocolJToken);
            }

            log.Debug("添加完成");
        }

        #endregion

        #region 增加通信协议

        /// <summary>
        /// 增加通道控制器的串行端口通信协议
        /// </summary>
        /// <param name="addProtocolParam">增加参数</param>
        /// <param name="protocolJToken">通信协议</param>
        /// <returns>串行端口通信协议ID</returns>
        public string AddProtocol(JToken addProtocolParam, JToken protocolJToken)
        {
            log.Debug("添加通道控制器的串行端口通信协议...");

            string protocolId = null; //返回值

            // Only ParentId comes from the shared parameter. Every other field comes from the
            // individual protocol entry.
            string parentId = addProtocolParam.Value<string>("ParentId"); //父节点

            // Serial settings such as BaudRate, DataBit and StopBit are read and forwarded as
            // strings, so no numeric check or conversion happens here.
            string portType = protocolJToken.Value<string>("PortType"); //端口类型
            string portTypeName = protocolJToken.Value<string>("PortTypeName"); //端口类型名称
            string path = protocolJToken.Value<string>("Path"); //端口号
            string baudRate = protocolJToken.Value<string>("BaudRate"); //波特率
            string dataBit = protocolJToken.Value<string>("DataBit"); //数据位
            string checkBit = protocolJToken.Value<string>("CheckBit"); //校验位
            string stopBit = protocolJToken.Value<string>("StopBit"); //停止位
            string timeout = protocolJToken.Value<string>("Timeout"); //通信超时
            // Enable and OrderNumber are read as typed values, so a missing key gives false or 0.
            bool enable = protocolJToken.Value<bool>("Enable"); //是否启用
            int orderNumber = protocolJToken.Value<int>("OrderNumber"); //排序编号

            #region 调用数据库模块增加通信协议

            log.Debug("调用数据库模块添加通道控制器的串行端口通信协议");

            // A new object is built instead of forwarding protocolJToken, so only the eleven
            // listed keys reach the database module.
            JToken addProtocolParam1 = new JObject();
            addProtocolParam1["ParentId"] = parentId;
            addProtocolParam1["PortType"] = portType;
            addProtocolParam1["PortTypeName"] = portTypeName;
            addProtocolParam1["Path"] = path;
            addProtocolParam1["BaudRate"] = baudRate;
            addProtocolParam1["DataBit"] = dataBit;
            addProtocolParam1["CheckBit"] = checkBit;
            addProtocolParam1["StopBit"] = stopBit;
            addProtocolParam1["Timeout"] = timeout;
            addProtocolParam1["Enable"] = enable;
            addProtocolParam1["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/LOC/COM/AddProtocol", addProtocolParam1).Success(comIdObject =>
            {
                log.Debug("数据库模块成功添加通道控制器的串行端口通信协议");
                // The reply is expected to be the new ID as a string. A reply of any other type
                // leaves protocolId null.
                protocolId = comIdObject as string;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功添加通道控制器的串行端口通信协议");
            }).Request();

            #endregion

            log.Debug("添加完成");
            // Null means no ID came back. AddProtocolList ignores this return value.
            return protocolId;
        }

        #endregion
    }
}
