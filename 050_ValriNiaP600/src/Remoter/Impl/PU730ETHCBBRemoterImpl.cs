/*
 * Does the same two-port update as PU730ETHCBARemoterImpl, but on the IPU730ETHABGRemoter and
 * IPU730ETHBBGRemoter services, and it compares port MACs exactly as received, with no separators
 * removed. UpdateETHList checks IPAddress and MACAddress, then sends a lone ETH1 to ETHAService or
 * a lone ETH2 to ETHBService. When both ports are present, it orders the two calls by matching
 * each port's MACAddress against the device MAC. The first failing call returns false.
 */
using Mimevan.Tools.App.Local;
using NLog;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Obsolete, so the compiler warns at each use of this type. It has no AppService attribute
    /// either.
    /// </summary>
    [Obsolete]
    public class PU730ETHCBBRemoterImpl : IPU730ETHCBBRemoter
    {
        ///////////////////////////////////////////////////////////////////
        //
        // CB
        private static Logger log = LogManager.GetCurrentClassLogger();

        // ETH
        public IPU730ETHABGRemoter ETHAService;
        /// <summary>
        /// ETHAService above and ETHBService have no AppResource attribute and are used without a
        /// null check, so both must be assigned by whoever creates this object before UpdateETHList
        /// runs.
        /// </summary>
        public IPU730ETHBBGRemoter ETHBService;

        // 更新网络端口列表
        // format: { IPAddress: XXXXX, MACAddress: XXXXXX, ETH1: {...}, ETH2: {...}}
        public bool UpdateETHList(JToken param)
        {
            // Returns true only when validation passes and every UpdateETH call made returns true,
            // including the case where neither port is given and no call is made.
            log.Debug("修改网络端口列表...");
            // Stays false unless control reaches the line just before Finished.
            bool status = false;

            if (param == null) { goto Finished; }

            // 取IP
            string ip = param.Value<string>("IPAddress");
            // A missing key gives null from Value<string>, so an absent or empty IPAddress returns
            // false before any service call.
            if (string.IsNullOrEmpty(ip)) { goto Finished; }

            // 取MAC
            string mACAddress = param.Value<string>("MACAddress");
            // Required even though only the two-port branch reads it.
            if (string.IsNullOrEmpty(mACAddress)) { goto Finished; }

            // 取Eth1, Eth2
            JToken eTH1 = param["ETH1"];
            // An absent key gives null here, which selects the single-port paths.
            JToken eTH2 = param["ETH2"];

            // 更新网络端口1和2
            if (eTH1 == null)
            {
                // Only ETH2 is present, so one request goes to ETHBService. With neither port
                // present, nothing is sent and the result is still true.
                if (eTH2 != null)
                {
                    // 更新ETH2
                    JToken request = new JObject();
                    request["IPAddress"] = ip;

                    // The request gets its own deep copy, so the service cannot change the
                    // caller's param through it.
                    JToken eth = eTH2.DeepClone();
                    request["ETH"] = eth;

                    if (!ETHBService.UpdateETH(request)) { goto Finished; }
                }
            }
            else
            {
                // Only ETH1 is present, so one request goes to ETHAService and no MAC is compared.
                if (eTH2 == null)
                {
                    // 更新ETH1
                    JToken request = new JObject();
                    request["IPAddress"] = ip;

                    JToken eth = eTH1.DeepClone();
                    request["ETH"] = eth;

                    if (!ETHAService.UpdateETH(request)) { goto Finished; }
                }
                else
                {
                    // 更新ETH1和ETH2
                    var mACAddress1 = eTH1.Value<string>("MACAddress");
                    // These are compared as received: "00:11:22:33:44:55" and "001122334455"
                    // differ, so a port MAC and the device MAC must use the same format to match.
                    var mACAddress2 = eTH2.Value<string>("MACAddress");

                    // 取区分结果
                    if (string.IsNullOrEmpty(mACAddress1) && string.IsNullOrEmpty(mACAddress2))
                    {
                        // 更新ETH1
                        JToken request = new JObject();
                        request["IPAddress"] = ip;

                        JToken eth = eTH1.DeepClone();
                        request["ETH"] = eth;

                        // A failure here skips ETH2, and nothing undoes a call that already
                        // succeeded.
                        if (!ETHAService.UpdateETH(request)) { goto Finished; }

                        // 更新ETH2
                        request = new JObject();
                        request["IPAddress"] = ip;

                        eth = eTH2.DeepClone();
                        request["ETH"] = eth;

                        if (!ETHBService.UpdateETH(request)) { goto Finished; }
                    }
                    else if(string.IsNullOrEmpty(mACAddress1)) // 形参的Mac地址1不插: 1100000000000000000000
                    {
                        // Only ETH2 has a MAC. A match sends ETH2 last; a mismatch sends ETH2
                        // first and the MAC-less ETH1 last. For example, device MAC 001122334455
                        // with ETH2 001122334455 calls ETHAService, then ETHBService.
                        if (mACAddress2 == mACAddress)
                        {
                            // 更新ETH1
                            JToken request = new JObject();
                            request["IPAddress"] = ip;

                            JToken eth = eTH1.DeepClone();
                            request["ETH"] = eth;

                            if (!ETHAService.UpdateETH(request)) { goto Finished; }

                            // 更新ETH2
                            request = new JObject();
                            request["IPAddress"] = ip;

                            eth = eTH2.DeepClone();
                            request["ETH"] = eth;

                            if (!ETHBService.UpdateETH(request)) { goto Finished; }
                        }
                        else
                        {
                            // 更新ETH2
                            JToken request = new JObject();
                            request["IPAddress"] = ip;

                            JToken eth = eTH2.DeepClone();
                            request["ETH"] = eth;

                            if (!ETHBService.UpdateETH(request)) { goto Finished; }

                            // 更新ETH1
                            request = new JObject();
                            request["IPAddress"] = ip;

                            eth = eTH1.DeepClone();
                            request["ETH"] = eth;

                            if (!ETHAService.UpdateETH(request)) { goto Finished; }
                        }
                    }
                    else
                    {
                        // 更新ETH1

                        if (string.IsNullOrEmpty(mACAddress2))   // 参数的Mac地址2不属，但有MAC地址1 : 0110000000000000000000
                        {
                            // Only ETH1 has a MAC. A match sends ETH2 first and ETH1 last; a
                            // mismatch sends ETH1 first and the MAC-less ETH2 last.
                            if (mACAddress1 == mACAddress)
                            {
                                // 更新ETH2, 为空
                                JToken request = new JObject();
                                request["IPAddress"] = ip;

                                JToken eth = eTH2.DeepClone();
                                request["ETH"] = eth;

                                if (!ETHBService.UpdateETH(request)) { goto Finished; }

                                // 更新ETH1, 有插
                                request = new JObject();
                                request["IPAddress"] = ip;

                                eth = eTH1.DeepClone();
                                request["ETH"] = eth;

                                if (!ETHAService.UpdateETH(request)) { goto Finished; }
                            }
                            else
                            {
                                // 更新ETH1, 有插
                                JToken request = new JObject();
                                request["IPAddress"] = ip;

                                JToken eth = eTH1.DeepClone();
                                request["ETH"] = eth;

                                if (!ETHAService.UpdateETH(request)) { goto Finished; }

                                // 更新ETH2, 为空
                                request = new JObject();
                                request["IPAddress"] = ip;

                                eth = eTH2.DeepClone();
                                request["ETH"] = eth;

                                if (!ETHBService.UpdateETH(request)) { goto Finished; }

                            }
                        }
                        else
                        {
                            // 实际交换信息
                            if (mACAddress1 == mACAddress)
                            {
                                // Both ports have MACs and both equal the device MAC. This is
                                // logged, then ETH1 and ETH2 are sent in the default order.
                                if (mACAddress2 == mACAddress)
                                {
                                    log.Warn("逻辑错误: 设备的两个网络端口的MAC地址相同: MACAddress: {0}", mACAddress );

                                    // 更新ETH1, 有插
                                    JToken request = new JObject();
                                    request["IPAddress"] = ip;

                                    JToken eth = eTH1.DeepClone();
                                    request["ETH"] = eth;

                                    if (!ETHAService.UpdateETH(request)) { goto Finished; }

                                    // 更新ETH2, 有插
                                    request = new JObject();
                                    request["IPAddress"] = ip;

                                    eth = eTH2.DeepClone();
                                    request["ETH"] = eth;

                                    if (!ETHBService.UpdateETH(request)) { goto Finished; }
                                }
                                else
                                {
                                    // 更新ETH2, 有插
                                    JToken request = new JObject();
                                    // Only ETH1 matches, so ETH2 is sent first and ETH1 last.
                                    request["IPAddress"] = ip;

                                    JToken eth = eTH2.DeepClone();
                                    request["ETH"] = eth;

                                    if (!ETHBService.UpdateETH(request)) { goto Finished; }

                                    // 更新ETH1, 有插
                                    request = new JObject();
                                    request["IPAddress"] = ip;

                                    eth = eTH1.DeepClone();
                                    request["ETH"] = eth;

                                    if (!ETHAService.UpdateETH(request)) { goto Finished; }
                                }

                            }
                            else
                            {
                                // Only ETH2 matches, so ETH1 is sent first and ETH2 last.
                                if (mACAddress2 == mACAddress)
                                {
                                    // 更新ETH1, 有插
                                    JToken request = new JObject();
                                    request["IPAddress"] = ip;

                                    JToken eth = eTH1.DeepClone();
                                    request["ETH"] = eth;

                                    if (!ETHAService.UpdateETH(request)) { goto Finished; }

                                    // 更新ETH2, 有插
                                    request = new JObject();
                                    request["IPAddress"] = ip;

                                    eth = eTH2.DeepClone();
                                    request["ETH"] = eth;

                                    if (!ETHBService.UpdateETH(request)) { goto Finished; }

                                }
                                else
                                {
                                    // Neither port MAC matches. All three values are logged, then
                                    // the order is ETH1, then ETH2.
                                    log.Warn("逻辑错误: 远程设备的MAC地址和任何一个网络端口的MAC地址都不相同: " +
                                        "{MACAddress: [{0}], MACAddress1: [{1}], MACAddress2: [{2}]}", mACAddress, mACAddress1, mACAddress2);

                                    // 更新ETH1, 为空
                                    JToken request = new JObject();
                                    request["IPAddress"] = ip;

                                    JToken eth = eTH1.DeepClone();
                                    request["ETH"] = eth;

                                    if (!ETHAService.UpdateETH(request)) { goto Finished; }

                                    // 更新ETH2, 为空
                                    request = new JObject();
                                    request["IPAddress"] = ip;

                                    eth = eTH2.DeepClone();
                                    request["ETH"] = eth;

                                    if (!ETHBService.UpdateETH(request)) { goto Finished; }
                                }
                            }


                        }
                    }
                }
            }

            // Reached only when no call failed.
            status = true;

            // <-- 退出点
        Finished:
            log.Debug("修改完成");
            return status;
        }
    }
}
