/*
 * Fills a CM710 slave device token in place with its Ethernet protocol list and with the serial
 * port list from the port builder, both keyed by the token's Id, then returns the same token.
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
    [AppService(Names = new string[] { "CM710SlaveDeviceBuilder" }, Types = new Type[] { typeof(ICM710SlaveDeviceBuilder) })]
    public class CM710SlaveDeviceBuilderImpl : ICM710SlaveDeviceBuilder
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ModBusCOMPortBuilder")]
        public IModBusCOMPortBuilder COMBuilder;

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

            // 获取NEW ModBus串行端口配置列表（NMP）
            JArray nmpJArray = COMBuilder.GetPortList(did);
            if (nmpJArray != null && nmpJArray.Count > 0)
            {
                param["COMList"] = nmpJArray;

                // Count is the number of ports whose Enable is true, not the list length: ports
                // flagged true, false, true give Count 2. Count is set only when the port list is
                // non-empty.
                int pp = 0;
                foreach (JToken jp in nmpJArray)
                {
                    bool Enable = jp.Value<bool>("Enable");
                    if (Enable)
                    {
                        pp++;
                    }
                }
                param["Count"] = pp;
            }

            return param;
        }
    }
}
