/*
 * Reads both Ethernet ports of a device and merges them into one reply. With a non-empty top-level
 * "IPAddress", it queries port one through ETHAService. Only if that answer exists and its Error
 * flag is false does it query port two through ETHBService. Only when both succeed are ETH1 and
 * ETH2 filled and Error set to false. The reply object is built even for null input; on any
 * failure it has Error true and null ports.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P600.Remoter.Impl
{
    /**
     * <summary> 
     * PU730ETH波形板查询列表编辑页A型-A远程接口实现 
     * </summary> 
     */
    [AppService(Name = "PU730ETHCAARemoter", Type = typeof(IPU730ETHCAARemoter))]
    public class PU730ETHCAARemoterImpl : IPU730ETHCAARemoter
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Marked for AppResource lookup; these two services supply port one and port two
        /// respectively.
        /// </summary>
        [AppResource("PU730ETHAAFRemoter")]
        public IPU730ETHAAFRemoter ETHAService;

        [AppResource("PU730ETHBAFRemoter")]
        public IPU730ETHBAFRemoter ETHBService;

        public JToken GetETHList(JToken param)
        {
            log.Debug("获取网络端口列表...");

            // Starts as true, meaning an error; it becomes false only on the fully successful
            // path.
            bool result = true;

            string macAddress = null;

            string macAddress1 = null;

            JToken eth = null;

            JToken eth1 = null;

            JToken output = null;

            if (!(param is null))
            {
                // The string read from "IPAddress" is passed to both GetETH calls and echoed back
                // in the reply.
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
                            // Each field goes back out under the key it was read from, despite the
                            // local names; for example, "SubNetMask" is read into ipAddress1 and
                            // written again as "SubNetMask".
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

                                    // Setting false here marks success; it happens only after both
                                    // port answers were non-null with Error false.
                                    result = false;

                                    // The reply's MACAddress comes from the incoming param, not
                                    // from either port answer, and is set only on success.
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

            // A missing "IPAddress" gives Error true, an IPAddress of null and null ETH1, ETH2 and
            // MACAddress.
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
