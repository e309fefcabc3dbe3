/*
 * Sends a remote device's per-port network settings to two port services. The request carries the
 * device IPAddress and MACAddress plus optional ETH1 and ETH2 objects. Each present port is
 * wrapped as {IPAddress, ETH} and sent to ETHAService (ETH1) or ETHBService (ETH2). When both
 * ports are present, their MACs, with ':' and '-' stripped, are compared with the device
 * MACAddress only to choose which service is called first; the pairing of port to service never
 * changes. Both service fields must be set before UpdateETHList runs, and a false from either
 * service stops the sequence.
 */
using System;
using System.Linq;
using Mimevan.Tools.App.Local;
using NLog;
using Newtonsoft.Json.Linq;

using Newtonsoft.Json;

using Mimevan.Tools.Bus.Local;

namespace ValriNia.P600.Remoter.Impl {
    /// <summary>
    /// Registers the class as the application service PU620ETHCBARemoter behind
    /// IPU620ETHCBARemoter; its only instance state is the two service fields.
    /// </summary>
    [Mimevan.Tools.Bus.Local.AppService(Name = "PU620ETHCBARemoter", Type = typeof(IPU620ETHCBARemoter))]
    public class PU620ETHCBARemoterImpl : IPU620ETHCBARemoter {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Receives the ETH1 half of every update, from the resource the attribute names
        /// PU620ETHABFRemoter; it is called without a null check.
        /// </summary>
        [AppResource("PU620ETHABFRemoter")]
        public IPU620ETHABFRemoter ETHAService;

        /// <summary>
        /// Receives the ETH2 half of every update, from the resource named PU620ETHBBFRemoter; it
        /// is also called without a null check.
        /// </summary>
        [AppResource("PU620ETHBBFRemoter")]
        public IPU620ETHBBFRemoter ETHBService;

        /// <summary>
        /// Returns false on a null param, a missing or empty IPAddress or MACAddress, or the first
        /// UpdateETH that returns false; otherwise it returns true, even when neither ETH1 nor ETH2
        /// exists and no call is made.
        /// </summary>
        public bool UpdateETHList(JToken param) {
            log.Debug("修改网络端口列表...");
            var flag = false;
            // Each guard jumps to FINISH with flag still false, so the closing log line runs on
            // every exit.
            if (param == null) {
                goto FINISH;
            }
            // Value<String> yields null for a missing key, and IsNullOrEmpty treats that the same
            // as an empty string.
            var anIPAddress = param.Value<String>("IPAddress");
            if (String.IsNullOrEmpty(anIPAddress)) {
                goto FINISH;
            }
            // The device MACAddress is never sent; it is only the reference for the port
            // comparison below and is compared as given, without the separator stripping applied
            // to the port MACs.
            var aMACAddress = param.Value<String>("MACAddress");
            if (String.IsNullOrEmpty(aMACAddress)) {
                goto FINISH;
            }
            // The indexer returns null only for an absent key; a key holding JSON null yields a
            // JValue and counts as present.
            var anETH1 = param["ETH1"];
            var anETH2 = param["ETH2"];
            // In the single-port cases the present port goes alone to its own service and no MAC
            // is read.
            if (anETH1 == null) {
                if (anETH2 != null) {
                    // Every UpdateETH payload has this shape: the device IPAddress plus a deep
                    // copy of one port object under ETH, detached from param.
                    var aParam = new JObject();
                    aParam["IPAddress"] = anIPAddress;
                    var anETH = anETH2.DeepClone();
                    aParam["ETH"] = anETH;
                    var bFlag = ETHBService.UpdateETH(aParam);
                    if (!bFlag) {
                        goto FINISH;
                    }
                }
            } else {
                if (anETH2 == null) {
                    var aParam = new JObject();
                    aParam["IPAddress"] = anIPAddress;
                    var anETH = anETH1.DeepClone();
                    aParam["ETH"] = anETH;
                    var bFlag = ETHAService.UpdateETH(aParam);
                    if (!bFlag) {
                        goto FINISH;
                    }
                } else {
                    // Strips separators, so '00:1A-2B:3C-4D:5E' becomes '001A2B3C4D5E'; case is
                    // kept and == is ordinal, so 'aa' and 'AA' still differ.
                    var aMACAddress1 = anETH1.Value<String>("MACAddress");
                    if (!String.IsNullOrEmpty(aMACAddress1)) {
                        if (aMACAddress1.Contains(":")) {
                            aMACAddress1 = aMACAddress1.Replace(":", "");
                        }
                        if (aMACAddress1.Contains("-")) {
                            aMACAddress1 = aMACAddress1.Replace("-", "");
                        }
                    }
                    var aMACAddress2 = anETH2.Value<String>("MACAddress");
                    if (!String.IsNullOrEmpty(aMACAddress2)) {
                        if (aMACAddress2.Contains(":")) {
                            aMACAddress2 = aMACAddress2.Replace(":", "");
                        }
                        if (aMACAddress2.Contains("-")) {
                            aMACAddress2 = aMACAddress2.Replace("-", "");
                        }
                    }
                    // From here both ports are always sent, and the MAC tests decide only the
                    // order. When exactly one port's MAC equals the device MACAddress, that port
                    // goes second. When one port has no MAC and the other has a non-matching one,
                    // the non-matching port goes first. All other cases use A then B.
                    if (String.IsNullOrEmpty(aMACAddress1)) {
                        if (String.IsNullOrEmpty(aMACAddress2)) {
                            // Neither port has a MAC to match, so the default order applies:
                            // ETHAService, then ETHBService.
                            var aParam = new JObject();
                            aParam["IPAddress"] = anIPAddress;
                            var anETH = anETH1.DeepClone();
                            aParam["ETH"] = anETH;
                            var bFlag = ETHAService.UpdateETH(aParam);
                            // A false here skips the second call, and the first update stays
                            // applied, so a false result can mean one port was already changed.
                            if (!bFlag) {
                                goto FINISH;
                            }
                            var aParam1 = new JObject();
                            aParam1["IPAddress"] = anIPAddress;
                            var anOtherETH = anETH2.DeepClone();
                            aParam1["ETH"] = anOtherETH;
                            var bFlag1 = ETHBService.UpdateETH(aParam1);
                            if (!bFlag1) {
                                goto FINISH;
                            }
                        } else {
                            // ETH2 matches the device, so it is kept for last: A, then B.
                            if (aMACAddress2 == aMACAddress) {
                                var aParam = new JObject();
                                aParam["IPAddress"] = anIPAddress;
                                var anETH = anETH1.DeepClone();
                                aParam["ETH"] = anETH;
                                var bFlag = ETHAService.UpdateETH(aParam);
                                if (!bFlag) {
                                    goto FINISH;
                                }
                                var aParam1 = new JObject();
                                aParam1["IPAddress"] = anIPAddress;
                                var anOtherETH = anETH2.DeepClone();
                                aParam1["ETH"] = anOtherETH;
                                var bFlag1 = ETHBService.UpdateETH(aParam1);
                                if (!bFlag1) {
                                    goto FINISH;
                                }
                            } else {
                                // ETH2 has a known, non-matching MAC, so it goes first: B, then A.
                                var aParam = new JObject();
                                aParam["IPAddress"] = anIPAddress;
                                var anETH = anETH2.DeepClone();
                                aParam["ETH"] = anETH;
                                var bFlag = ETHBService.UpdateETH(aParam);
                                if (!bFlag) {
                                    goto FINISH;
                                }
                                var aParam1 = new JObject();
                                aParam1["IPAddress"] = anIPAddress;
                                var anOtherETH = anETH1.DeepClone();
                                aParam1["ETH"] = anOtherETH;
                                var bFlag1 = ETHAService.UpdateETH(aParam1);
                                if (!bFlag1) {
                                    goto FINISH;
                                }
                            }
                        }
                    } else {
                        if (String.IsNullOrEmpty(aMACAddress2)) {
                            // Example: the device MACAddress is '001122334455', ETH1 is
                            // '00:11:22:33:44:55' (stripped to '001122334455'), and ETH2 has no
                            // MAC; ETH1 matches, so ETHBService is called before ETHAService.
                            if (aMACAddress1 == aMACAddress) {
                                var aParam = new JObject();
                                aParam["IPAddress"] = anIPAddress;
                                var anETH = anETH2.DeepClone();
                                aParam["ETH"] = anETH;
                                var bFlag = ETHBService.UpdateETH(aParam);
                                if (!bFlag) {
                                    goto FINISH;
                                }
                                var aParam1 = new JObject();
                                aParam1["IPAddress"] = anIPAddress;
                                var anOtherETH = anETH1.DeepClone();
                                aParam1["ETH"] = anOtherETH;
                                var bFlag1 = ETHAService.UpdateETH(aParam1);
                                if (!bFlag1) {
                                    goto FINISH;
                                }
                            } else {
                                // ETH1's MAC is known but does not match, and ETH2 has none, so
                                // ETH1 goes first.
                                var aParam = new JObject();
                                aParam["IPAddress"] = anIPAddress;
                                var anETH = anETH1.DeepClone();
                                aParam["ETH"] = anETH;
                                var bFlag = ETHAService.UpdateETH(aParam);
                                if (!bFlag) {
                                    goto FINISH;
                                }
                                var aParam1 = new JObject();
                                aParam1["IPAddress"] = anIPAddress;
                                var anOtherETH = anETH2.DeepClone();
                                aParam1["ETH"] = anOtherETH;
                                var bFlag1 = ETHBService.UpdateETH(aParam1);
                                if (!bFlag1) {
                                    goto FINISH;
                                }
                            }
                        } else {
                            // Both port MACs are known; the four match and mismatch combinations
                            // follow.
                            if (aMACAddress1 == aMACAddress) {
                                if (aMACAddress2 == aMACAddress) {
                                    // Both ports match the device, so a warning is logged and the
                                    // default A-then-B order is kept.
                                    log.Warn("逻辑错误: 设备的两个网络端口的MAC地址相同: MACAddress: {0}", aMACAddress);
                                    var aParam = new JObject();
                                    aParam["IPAddress"] = anIPAddress;
                                    var anETH = anETH1.DeepClone();
                                    aParam["ETH"] = anETH;
                                    var bFlag = ETHAService.UpdateETH(aParam);
                                    if (!bFlag) {
                                        goto FINISH;
                                    }
                                    var aParam1 = new JObject();
                                    aParam1["IPAddress"] = anIPAddress;
                                    var anOtherETH = anETH2.DeepClone();
                                    aParam1["ETH"] = anOtherETH;
                                    var bFlag1 = ETHBService.UpdateETH(aParam1);
                                    if (!bFlag1) {
                                        goto FINISH;
                                    }
                                } else {
                                    // Only ETH1 matches, so it is updated last: B, then A.
                                    var aParam = new JObject();
                                    aParam["IPAddress"] = anIPAddress;
                                    var anETH = anETH2.DeepClone();
                                    aParam["ETH"] = anETH;
                                    var bFlag = ETHBService.UpdateETH(aParam);
                                    if (!bFlag) {
                                        goto FINISH;
                                    }
                                    var aParam1 = new JObject();
                                    aParam1["IPAddress"] = anIPAddress;
                                    var anOtherETH = anETH1.DeepClone();
                                    aParam1["ETH"] = anOtherETH;
                                    var bFlag1 = ETHAService.UpdateETH(aParam1);
                                    if (!bFlag1) {
                                        goto FINISH;
                                    }
                                }
                            } else {
                                // Only ETH2 matches, so it is updated last: A, then B.
                                if (aMACAddress2 == aMACAddress) {
                                    var aParam = new JObject();
                                    aParam["IPAddress"] = anIPAddress;
                                    var anETH = anETH1.DeepClone();
                                    aParam["ETH"] = anETH;
                                    var bFlag = ETHAService.UpdateETH(aParam);
                                    if (!bFlag) {
                                        goto FINISH;
                                    }
                                    var aParam1 = new JObject();
                                    aParam1["IPAddress"] = anIPAddress;
                                    var anOtherETH = anETH2.DeepClone();
                                    aParam1["ETH"] = anOtherETH;
                                    var bFlag1 = ETHBService.UpdateETH(aParam1);
                                    if (!bFlag1) {
                                        goto FINISH;
                                    }
                                } else {
                                    // Neither port matches, so all three addresses are logged and
                                    // the default A-then-B order is used.
                                    log.Warn("逻辑错误: 远程设备的MAC地址和任何一个网络端口的MAC地址都不相同: {MACAddress: [{0}], MACAddress1: [{1}], MACAddress2: [{2}]}", aMACAddress, aMACAddress1, aMACAddress2);
                                    var aParam = new JObject();
                                    aParam["IPAddress"] = anIPAddress;
                                    var anETH = anETH1.DeepClone();
                                    aParam["ETH"] = anETH;
                                    var bFlag = ETHAService.UpdateETH(aParam);
                                    if (!bFlag) {
                                        goto FINISH;
                                    }
                                    var aParam1 = new JObject();
                                    aParam1["IPAddress"] = anIPAddress;
                                    var anOtherETH = anETH2.DeepClone();
                                    aParam1["ETH"] = anOtherETH;
                                    var bFlag1 = ETHBService.UpdateETH(aParam1);
                                    if (!bFlag1) {
                                        goto FINISH;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached only when every call on the chosen path returned true, including the path
            // with no calls.
            flag = true;
        // Shared exit for success and every failure path; it logs completion and returns flag.
        FINISH:
            log.Debug("修改完成");
            return flag;
        }
    }
}
