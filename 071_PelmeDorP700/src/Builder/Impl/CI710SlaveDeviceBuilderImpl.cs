/*
 * Fills a CI710 slave device token in place with its Ethernet and serial protocol lists and its
 * channel group modules, all looked up by the token's Id, and returns that same token. Each list
 * is written only when non-empty, so a missing key means no entries.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P700.Builder;

namespace PelmeDor.P700.Builder.Impl
{
    [AppService(Names = new string[] { "CI710SlaveDeviceBuilder" }, Types = new Type[] { typeof(ICI710SlaveDeviceBuilder) })]
    public class CI710SlaveDeviceBuilderImpl : ICI710SlaveDeviceBuilder
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ChannelGroupBuilder")]
        public IChannelGroupBuilder ModuleBuilder;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetDevice(JToken param)
        {
            string did = param.Value<string>("Id");

            // 获取以太网配置列表
            log.Debug("调用数据库模块获取网络配置列表");
            JArray ethJArray = null;
            // ethJArray is read right after Request(), so the code relies on the Success callback
            // having run by then. A reply that is not a JArray leaves it null and ETHList unset.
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

            // 获取通道组模块
            JArray chanGroupList = ModuleBuilder.GetModuleList(did);
            // Count mirrors the module list's length, so 4 modules give Count 4. With no modules,
            // neither Count nor ModuleList is set.
            if (chanGroupList != null && chanGroupList.Count > 0)
            {
                param["Count"] = chanGroupList.Count;
                param["ModuleList"] = chanGroupList;
            }

            return param;
        }
    }
}
