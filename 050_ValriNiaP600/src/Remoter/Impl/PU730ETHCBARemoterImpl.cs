/*
 * Sends a device's network-port settings to two per-port services. ETH1 settings go to ETHAService
 * and ETH2 settings go to ETHBService, each in a new request object holding the device IPAddress
 * and a copy of that port's object under "ETH". UpdateETHList needs a non-null param with a
 * non-empty IPAddress and MACAddress, and it skips a port that is missing. When both ports are
 * present, each port's MACAddress has ':' and '-' removed and is compared with the device MAC to
 * pick which port is sent first; when only one port matches, that port is sent second. The first
 * failed call stops the method with false.
 */
using Mimevan.Tools.App.Local;
using NLog;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Registered as an app service named PU730ETHCBARemoter for IPU730ETHCBARemoter.
    /// PU730ETHCBCRemoterImpl asks for its port service by this same name.
    /// </summary>
    [AppService(Name = "PU730ETHCBARemoter", Type = typeof(IPU730ETHCBARemoter))]
    public class PU730ETHCBARemoterImpl : IPU730ETHCBARemoter
    {
        ///////////////////////////////////////////////////////////////////
        //
        // CA
        private static Logger log = LogManager.GetCurrentClassLogger();

        // ETH
        [AppResource("PU730ETHABFRemoter")]
        public IPU730ETHABFRemoter ETHAService;
        /// <summary>
        /// ETHAService above gets every ETH1 request and ETHBService gets every ETH2 request. Both
        /// are public fields marked AppResource and are used without a null check, so they must be
        /// set before UpdateETHList is called.
        /// </summary>
        [AppResource("PU730ETHBBFRemoter")]
        public IPU730ETHBBFRemoter ETHBService;

        // 更新网络端口列表
        // format: { IPAddress: XXXXX, MACAddress: XXXXXX, ETH1: {...}, ETH2: {...}}
        public bool UpdateETHList(JToken param)
        {
            // Returns true only when validation passes and every UpdateETH call it makes returns
            // true. It also returns true when both ETH1 and ETH2 are missing, because then no call
            // is made. Every exit passes through Finished, so the closing debug line is always
            // logged.
            log.Debug("修改网络端口列表...");
            // Starts as failure, and only the line just before Finished sets it to true, so every
            // goto below gives false.
            bool status = false;

            if (param == null) { goto Finished; }

            // 取IP
            string ip = param.Value<string>("IPAddress");
            // Value<string> gives null for a missing key, so a missing or empty IPAddress ends the
            // method with false before any port is touched.
            if (string.IsNullOrEmpty(ip)) { goto Finished; }

            // 取MAC
            string mACAddress = param.Value<string>("MACAddress");
            // The device MAC is required even when only one port is sent, though only the two-port
            // branch reads it.
            if (string.IsNullOrEmpty(mACAddress)) { goto Finished; }

            // 取Eth1, Eth2
            JToken eTH1 = param["ETH1"];
            // Indexing gives null for an absent key, and that null is what selects the single-port
            // branches below.
            JToken eTH2 = param["ETH2"];

            // 更新网络端口1和2
            if (eTH1 == null)
            {
                // Only ETH2 is given, so one request goes to ETHBService. If both ports are
                // absent, nothing is sent and the method still reports success.
                if (eTH2 != null)
                {
                    // 更新ETH2
                    JToken request = new JObject();
                    request["IPAddress"] = ip;

                    // DeepClone gives the request its own copy of the port object, so whatever the
                    // service does with the request leaves param unchanged.
                    JToken eth = eTH2.DeepClone();
                    request["ETH"] = eth;

                    // A false from the service ends the method with false.
                    if (!ETHBService.UpdateETH(request)) { goto Finished; }
                }
            }
            else
            {
                // Only ETH1 is given, so one request goes to ETHAService with no MAC comparison.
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
                    // A port object with no MACAddress key gives null here, which the checks below
                    // treat the same as an empty MAC.
                    var mACAddress2 = eTH2.Value<string>("MACAddress");

                    // 转格式 YY:YY:YY:YY:YY:YY -> YYYYYYYYYYYY
                    if (!string.IsNullOrEmpty(mACAddress1))
                    {
                        // Both separators are removed, so "00-11-22-33-44-55" and
                        // "00:11:22:33:44:55" both become "001122334455". The device MACAddress
                        // read above is not stripped, so it only matches when it already has no
                        // separators.
                        if (mACAddress1.Contains(":")) { mACAddress1 = mACAddress1.Replace(":", ""); }
                        if (mACAddress1.Contains("-")) { mACAddress1 = mACAddress1.Replace("-", ""); }
                    }

                    // 转格式 YY:YY:YY:YY:YY:YY -> YYYYYYYYYYYY
                    if (!string.IsNullOrEmpty(mACAddress2))
                    {
                        if (mACAddress2.Contains(":")) { mACAddress2 = mACAddress2.Replace(":", ""); }
                        if (mACAddress2.Contains("-")) { mACAddress2 = mACAddress2.Replace("-", ""); }
                    }

                    // 取区分结果
                    if(string.IsNullOrEmpty(mACAddress1)) // 形参的Mac地址1不插: 1100000000000000000000
                    {
                        // Neither port has a MAC, so there is nothing to compare and ETH1 is sent
                        // before ETH2.
                        if (string.IsNullOrEmpty(mACAddress2))
                        {
                            // 更新ETH1
                            JToken request = new JObject();
                            request["IPAddress"] = ip;

                            JToken eth = eTH1.DeepClone();
                            request["ETH"] = eth;

                            // If this ETH1 call fails, ETH2 is not tried, and nothing undoes a
                            // call that already succeeded.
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
                            // Only ETH2 has a MAC. If it equals the device MAC, ETH2 goes last;
                            // otherwise ETH2 goes first and the MAC-less ETH1 goes last. For
                            // example, device MAC 001122334455 with ETH2 "00:11:22:33:44:55"
                            // strips to a match, so ETHAService is called and then ETHBService.
                            if(mACAddress2 == mACAddress)
                            {
                                // 更新ETH1, 有插，实际不用更新
                                JToken request = new JObject();
                                request["IPAddress"] = ip;

                                JToken eth = eTH1.DeepClone();
                                request["ETH"] = eth;

                                if (!ETHAService.UpdateETH(request)) { goto Finished; }

                                // 更新ETH2, 有插, 更新
                                request = new JObject();
                                request["IPAddress"] = ip;

                                eth = eTH2.DeepClone();
                                request["ETH"] = eth;

                                if (!ETHBService.UpdateETH(request)) { goto Finished; }
                            }
                            else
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
                        }
                    }
                    else
                    {
                        // 更新ETH1
                        if (string.IsNullOrEmpty(mACAddress2))   // 参数的Mac地址2不属，但有MAC地址1 : 0110000000000000000000
                        {
                            // The mirror case: only ETH1 has a MAC. If it matches the device MAC,
                            // ETH2 is sent first and ETH1 last; otherwise ETH1 goes first and the
                            // MAC-less ETH2 goes last.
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
                                // Both ports have MACs. If both equal the device MAC, the conflict
                                // is logged and the default order is used: ETH1, then ETH2.
                                if(mACAddress2 == mACAddress)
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
                                    // Only ETH1 matches the device MAC, so ETH2 is sent first and
                                    // ETH1 last.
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
                                // ETH1 does not match. If ETH2 does, ETH2 is sent last, after
                                // ETH1.
                                if(mACAddress2 == mACAddress)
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
                                    // Neither MAC matches. All three values are logged, then the
                                    // default order is used: ETH1, then ETH2.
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

            // Reached only when every call made succeeded, or when no call was needed.
            status = true;

            // <-- 退出点
        Finished:
            log.Debug("修改完成");
            return status;
        }
    }
}
