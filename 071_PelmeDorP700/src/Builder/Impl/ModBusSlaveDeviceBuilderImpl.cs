/*
 * Fills a ModBus slave device token in place with its Ethernet and serial protocol lists and its
 * data storage areas, all looked up by the token's Id, and returns that token. Each list is
 * written only when non-empty.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Builder;
using PelmeDor.P700.Builder;

namespace PelmeDor.P700.Builder.Impl
{
    [AppService(Names = new string[] { "ModBusSlaveDeviceBuilder" }, Types = new Type[] { typeof(IModBusSlaveDeviceBuilder) })]
    public class ModBusSlaveDeviceBuilderImpl : IModBusSlaveDeviceBuilder
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ModBusStorageAreaBuilder")]
        public IModBusStorageAreaBuilder AreaBuilder;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetDevice(JToken param)
        {
            string did = param.Value<string>("Id");

            // 获取以太网配置列表
            log.Debug("调用数据库模块获取网络配置列表");
            JArray ethJArray = null;
            ServerClient.CreateRequest("/ETHProtocol/GetProtocolList", did)
                .Success((ethListObject) =>
                {
                    log.Debug("数据库模块成功获取网络配置列表");
                    ethJArray = ethListObject as JArray;
                }).Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功获取网络配置列表", ex);
                }).Request();
            if (ethJArray != null && ethJArray.Count > 0)
            {
                param["ETHList"] = ethJArray;
            }

            // 获取串行端口配置列表
            log.Debug("调用数据库模块获取串行端口配置列表");
            JArray comJArray = null;
            // Follows the Ethernet call: the variable is read after Request(), and a reply that is
            // not a JArray leaves it null, so COMList stays unset.
            ServerClient.CreateRequest("/SlaveCOMProtocolView/GetProtocolList", did)
                .Success((comListObject) =>
                {
                    log.Debug("数据库模块成功获取串行端口配置列表");
                    comJArray = comListObject as JArray;
                }).Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功获取串行端口配置列表", ex);
                }).Request();
            if (comJArray != null && comJArray.Count > 0)
            {
                param["COMList"] = comJArray;
            }

            // 数据存储区
            JArray panelArray = AreaBuilder.GetAreaList(did);
            if (panelArray != null && panelArray.Count > 0)
            {
                // Count equals the number of storage areas, so 3 areas give Count 3. The areas go
                // under GroupList rather than ModuleList.
                param["Count"] = panelArray.Count;
                param["GroupList"] = panelArray;
            }

            return param;
        }
    }
}
