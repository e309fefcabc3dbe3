/*
 * Merges the answers for a device's two Ethernet ports into one reply, using the AAG and BAG port
 * services. Given a non-empty top-level "IPAddress", it asks port one and then, only if that
 * answer is non-null with Error false, port two. Only when both succeed does the reply get ETH1,
 * ETH2 and the param's MACAddress, with Error false. Otherwise the reply still comes back, with
 * Error true and null ports.
 */
#pragma warning disable 612
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace ValriNia.P600.Remoter.Impl
{
    /**
     * <summary> 
     * PU730ETH波形板查询列表编辑页A型-B远程接口实现 
     * </summary> 
     */
    [Obsolete]
    public class PU730ETHCABRemoterImpl : IPU730ETHCABRemoter
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These fields carry no injection attribute, so both must be set before GetETHList runs;
        /// they answer for port one and port two.
        /// </summary>
        public IPU730ETHAAGRemoter ETHAService;

        public IPU730ETHBAGRemoter ETHBService;

        public JToken GetETHList(JToken param)
        {
            log.Debug("获取网络端口列表...");

            // True means error; it becomes false only once both ports have answered without error.
            bool result = true;

            string macAddress = null;

            string macAddress1 = null;

            JToken eth = null;

            JToken eth1 = null;

            JToken output = null;

            if (!(param is null))
            {
                // This "IPAddress" value is what both GetETH calls receive and what the reply
                // echoes.
                macAddress = param.Value<string>("IPAddress");

                if (!string.IsNullOrEmpty(macAddress))
                {
                    /**
                     * 获取网络端口一-波形采集器
                     */
                    JToken output1 = ETHAService.GetETH(macAddress);
                    if (!(output1 is null))
                    {
                        /**
                         * 错误码
                         */
                        bool error1 = output1.Value<bool>("Error");

                        if (!error1)
                        {
                            // Fields go back out under the keys they were read from, whatever the
                            // local variable names suggest; for example, "Gateway" is held in
                            // subNetMask1 and written as "Gateway".
                            string name1 = output1.Value<string>("Name");

                            string macAddress1A = output1.Value<string>("IPAddress");

                            string ipAddress1 = output1.Value<string>("SubNetMask");

                            string subNetMask1 = output1.Value<string>("Gateway");

                            string gateway1 = output1.Value<string>("MACAddress");

                            /**
                             * 获取网络端口二-波形采集处理器
                             */
                            JToken output2 = ETHBService.GetETH(macAddress);
                            if (!(output2 is null))
                            {
                                /**
                                 * 错误码
                                 */
                                bool error2 = output2.Value<bool>("Error");

                                if (!error2)
                                {
                                    string name2 = output2.Value<string>("Name");

                                    string macAddress2 = output2.Value<string>("IPAddress");

                                    string ipAddress2 = output2.Value<string>("SubNetMask");

                                    string subNetMask2 = output2.Value<string>("Gateway");

                                    string gateway2 = output2.Value<string>("MACAddress");

                                    result = false;

                                    // MACAddress is taken from the incoming param, not from either
                                    // port answer.
                                    macAddress1 = param.Value<string>("MACAddress");

                                    eth = new JObject();
                                    eth["Name"] = name1;
                                    eth["IPAddress"] = macAddress1A;
                                    eth["SubNetMask"] = ipAddress1;
                                    eth["Gateway"] = subNetMask1;
                                    eth["MACAddress"] = gateway1;

                                    eth1 = new JObject();
                                    eth1["Name"] = name2;
                                    eth1["IPAddress"] = macAddress2;
                                    eth1["SubNetMask"] = ipAddress2;
                                    eth1["Gateway"] = subNetMask2;
                                    eth1["MACAddress"] = gateway2;
                                }
                            }
                        }
                    }
                }
            }

            // The reply is built on every path, even for null param.
            output = new JObject();
            output["Error"] = result;
            output["IPAddress"] = macAddress;
            output["MACAddress"] = macAddress1;
            output["ETH1"] = eth;
            output["ETH2"] = eth1;

            log.Debug("获取完成");

            return output;
        }

    }
}
