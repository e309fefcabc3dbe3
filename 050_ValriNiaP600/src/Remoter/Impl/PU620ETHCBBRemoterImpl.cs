/*
 * Splits a device's two-port network update into one UpdateETH call per port: ETH1 goes to
 * ETHAService and ETH2 to ETHBService, each as {IPAddress, ETH} carrying the device IPAddress.
 * When both ports are present, their MACs are compared with the device MACAddress exactly as
 * received, with no separator stripping. That comparison only fixes which call runs first. The
 * class has no AppService registration and its fields have no AppResource attribute, so whoever
 * creates it must assign both services before calling UpdateETHList.
 */
using System;
using Mimevan.Tools.App.Local;
using NLog;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using Mimevan.Tools.Bus.Local;

namespace ValriNia.P600.Remoter.Impl {
    /// <summary>
    /// Obsolete makes the compiler warn at every use of this type.
    /// </summary>
    [Obsolete]
    public class PU620ETHCBBRemoterImpl : IPU620ETHCBBRemoter {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Target for ETH1, typed as IPU620ETHABGRemoter; it is assigned from outside and called
        /// without a null check.
        /// </summary>
        public IPU620ETHABGRemoter ETHAService;

        /// <summary>
        /// Target for ETH2, typed as IPU620ETHBBGRemoter; it follows the same assignment rule as
        /// ETHAService.
        /// </summary>
        public IPU620ETHBBGRemoter ETHBService;

        /// <summary>
        /// Returns false for a null param, a missing or empty IPAddress or MACAddress, or the first
        /// UpdateETH that returns false. Otherwise it returns true, including when neither ETH1 nor
        /// ETH2 exists and nothing is sent.
        /// </summary>
        public bool UpdateETHList(JToken param) {
            log.Debug("修改网络端口列表...");
            var flag = false;
            if (param == null) {
                goto FINISH;
            }
            // Both top-level strings must be non-empty; MACAddress is never forwarded and serves
            // only as the reference for port matching.
            var anIPAddress = param.Value<String>("IPAddress");
            if (String.IsNullOrEmpty(anIPAddress)) {
                goto FINISH;
            }
            var aMACAddress = param.Value<String>("MACAddress");
            if (String.IsNullOrEmpty(aMACAddress)) {
                goto FINISH;
            }
            // A port counts as absent only when its key is missing; a present port is forwarded as
            // a deep copy, so param itself is not attached to the outgoing payload.
            var anETH1 = param["ETH1"];
            var anETH2 = param["ETH2"];
            // With one port missing, the other port is sent alone to its own service and no MAC is
            // read.
            if (anETH1 == null) {
                if (anETH2 != null) {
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
                    // MACs are taken verbatim, so '00:11:22:33:44:55' and '00-11-22-33-44-55' are
                    // different strings and neither equals '001122334455'; == is ordinal and
                    // case-sensitive.
                    var aMACAddress1 = anETH1.Value<String>("MACAddress");
                    var aMACAddress2 = anETH2.Value<String>("MACAddress");
                    // Both ports are sent on every path below; only the order varies. A port whose
                    // MAC is the only match with the device is sent second. When the other port
                    // has no MAC, a port with a known, non-matching MAC is sent first. All other
                    // cases use A then B.
                    if (String.IsNullOrEmpty(aMACAddress1)) {
                        if (String.IsNullOrEmpty(aMACAddress2)) {
                            // There is no port MAC to compare, so the default order applies:
                            // ETHAService, then ETHBService.
                            var aParam = new JObject();
                            aParam["IPAddress"] = anIPAddress;
                            var anETH = anETH1.DeepClone();
                            aParam["ETH"] = anETH;
                            var bFlag = ETHAService.UpdateETH(aParam);
                            // If the first call fails, the second is skipped and the first update
                            // stays applied; the method then returns false.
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
                            // Example: the device is 'AABBCCDDEEFF', ETH1 has no MAC, and ETH2 is
                            // 'AABBCCDDEEFF'; ETH2 matches and is sent last.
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
                                // ETH2 has a MAC that is not the device's, so ETH2 goes first,
                                // then ETH1.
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
                            // Only ETH1 matches the device, so it is deferred: B, then A.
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
                                // ETH1 has a non-matching MAC and ETH2 has none, so ETH1 goes
                                // first, which is also the default order.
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
                            // Both MACs are known. If both match, a warning is logged and A then B
                            // is kept. A match on ETH1 only gives B then A, and a match on ETH2
                            // only gives A then B. If neither matches, a warning is logged and A
                            // then B is used.
                            if (aMACAddress1 == aMACAddress) {
                                if (aMACAddress2 == aMACAddress) {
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
            // Set only after every call on the chosen path returned true.
            flag = true;
        // Single exit for success and failure; flag is still false after any early jump.
        FINISH:
            log.Debug("修改完成");
            return flag;
        }
    }
}
