/*
 * Writes a device's IP address, subnet mask and gateway in one SNMP v2c set and reports whether
 * the device echoed the same bytes. UpdateETH parses the target address. GetRaw then packs
 * ETH.IPAddress, ETH.SubNetMask and ETH.Gateway into a 12-byte block. GetRequestVariableList wraps
 * that block as one octet string under a fixed OID, and the set goes to port 161 with a 3000 ms
 * timeout. UnpackResponseVariableList pulls the raw bytes out of the reply, and CompareRaw decides
 * success byte by byte. The class is registered as an AppService named "PU730ETHABBRemoter", the
 * name PU730ETHABFRemoterImpl asks for.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;

using ValriNia.P600.Remoter;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// 恒温晶振、检定系统、型号为：PU730-ETH-A，
    /// 设备名称为：PU730-ETH-A 精密时间单位 产品条码号： 0822009、0822010、
    /// 设备的远程操作实现器
    /// 型号指向设备为“恒温晶振主机”
    /// 封闭程序修改网络端口
    /// 使用SNMP协议获取设备数据
    /// </summary>
    [AppService(
        Name = "PU730ETHABBRemoter"
        , Type = typeof(IPU730ETHABBRemoter)
        )]
    public class PU730ETHABBRemoterImpl : IPU730ETHABBRemoter
    {
        /// <summary>
        /// Static logger shared by all instances of this remoter.
        /// </summary>
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns true only when the reply carries back exactly the 12 bytes that were sent. A
        /// null parameter, empty or invalid target address, invalid settings, transport exception
        /// or byte mismatch all give false.
        /// </summary>
        public bool UpdateETH(JToken param)
        {
            log.Debug("修改网络端口...");
            // Set only from CompareRaw's result; every earlier exit leaves it false.
            bool ans = false;
            if (param != null)
            {
                // 远程设备（IP）
                string ip = param.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ip) == false)
                {
                    System.Net.IPAddress ipAddr = null;
                    try
                    {
                        // The target address may be IPv6; only the three settings inside ETH are
                        // limited to 4-byte IPv4 values.
                        ipAddr = System.Net.IPAddress.Parse(ip);
                    }
                    catch (Exception e)
                    {
                        log.Error(e
                            , "远程设备的IP地址不合法: IPAddress: {0}"
                            , ip);
                        goto Finish;
                    }
                    // 按照功能号分类汇总
                    // 修改设备自身的网络配置
                    // 修改IP地址、子网掩码、网关
                    JToken ethConfig = param["ETH"];
                    // GetRaw gives null for a missing ETH block or any invalid or non-IPv4
                    // setting. The call then ends with false, and nothing is logged here beyond
                    // what GetRaw logged.
                    byte[] ethRaw = GetRaw(ethConfig);
                    if (ethRaw == null)
                    {
                        goto Finish;
                    }
                    // 获取请求字节数组
                    IList<Variable> requestVariableList = GetRequestVariableList(ethRaw);
                    IList<Variable> responseVariableList = null;
                    // Set sends the single 12-byte variable with the shared community and waits up
                    // to 3000 ms, longer than the single-value setters. Any exception ends the
                    // call with false. The reply is then unpacked and compared without checking
                    // its OID, so identical bytes under any OID count as success.
                    try
                    {
                        // SNMP V1 / V2C
                        responseVariableList = Messenger.Set(VersionCode.V2
                            , new System.Net.IPEndPoint(ipAddr, 161)
                            , new OctetString(SNMPSettings.Community) // 共通COMMUNITY编号
                            , requestVariableList
                            // 超时
                            , 3000);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "网络端口修改失败");
                        goto Finish;
                    }
                    #region 与设备通讯
                    #region 解析响应数据
                    // 获取响应字节数组
                    byte[] responseRaw = UnpackResponseVariableList(responseVariableList);
                    // 比对请求和响应字节数组
                    ans = CompareRaw(ethRaw, responseRaw);
                    #endregion
                    #endregion
                }
                // IP地址不合规
                else
                {
                    // An empty target address exits without an error log.
                    goto Finish;
                }
            }
            // 参数为空
            else
            {
                goto Finish;
            }

        Finish:
            log.Debug("修改完成");

            return ans;
        }

        private byte[] GetRaw(JToken param)
        {
            // The array stays null until every address is valid, so any parse or length failure
            // below returns null.
            byte[] ans = null;

            string ip = null;
            string subnetmask = null;
            string gateway = null;
            // 获取字符串型
            if (param != null)
            {
                ip = param.Value<string>("IPAddress");
                subnetmask = param.Value<string>("SubNetMask");
                gateway = param.Value<string>("Gateway");
            }
            #region 数据预处理
            // The IP address is the only required field; the mask and gateway take defaults below.
            if (string.IsNullOrEmpty(ip) == true)
            {
                log.Error("IP地址为空");
                goto Finish;
            }
            if (string.IsNullOrEmpty(subnetmask) == true)
            {
                // A missing mask is sent as four zero bytes rather than rejected.
                subnetmask = "0.0.0.0";
            }
            if (string.IsNullOrEmpty(gateway) == true)
            {
                gateway = "0.0.0.0";
            }
            #endregion
            // 字符串型 -> 网络对象
            #region 数据验证
            System.Net.IPAddress ipAddr = null;
            try
            {
                // Each of the three parses fails separately, with its own log line naming the bad
                // field.
                ipAddr = System.Net.IPAddress.Parse(ip);
            }
            catch (Exception e)
            {
                log.Error(e, "IP地址不合法: IPAddress: {0}", ip);
                goto Finish;
            }
            System.Net.IPAddress subnetmaskAddr = null;
            try
            {
                subnetmaskAddr = System.Net.IPAddress.Parse(subnetmask);
            }
            catch (Exception e)
            {
                log.Error(e, "子网掩码不合法: SubNetMask: {0}", subnetmask);
                goto Finish;
            }
            System.Net.IPAddress gatewayAddr = null;
            try
            {
                gatewayAddr = System.Net.IPAddress.Parse(gateway);
            }
            catch (Exception e)
            {
                log.Error(e, "网关不合法: Gateway: {0}", gateway);
                goto Finish;
            }
            #endregion
            // 网络对象 -> 字节数组
            #region 数据模型转化
            byte[] ipBytes = ipAddr.GetAddressBytes();
            byte[] subnetmaskBytes = subnetmaskAddr.GetAddressBytes();
            byte[] gatewayBytes = gatewayAddr.GetAddressBytes();
            #endregion
            // Each part must be exactly 4 bytes, so an IPv6 mask or gateway also makes GetRaw
            // return null, and none of these length failures is logged.
            if (ipBytes == null)
            {
                goto Finish;
            }
            // An IPv6 address gives 16 bytes and fails here, which returns null.
            if (ipBytes.Length != 4)
            {
                goto Finish;
            }
            if (subnetmaskBytes == null)
            {
                goto Finish;
            }
            if (subnetmaskBytes.Length != 4)
            {
                goto Finish;
            }
            if (gatewayBytes == null)
            {
                goto Finish;
            }
            if (gatewayBytes.Length != 4)
            {
                goto Finish;
            }
            // 组装 3 个字节数组
            ans = new byte[3 * 4];
            // Copied in the order IP, mask, gateway; CompareRaw later expects the device reply in
            // this exact layout.
            ans[0] = ipBytes[0];
            ans[1] = ipBytes[1];
            ans[2] = ipBytes[2];
            ans[3] = ipBytes[3];
            ans[4] = subnetmaskBytes[0];
            ans[5] = subnetmaskBytes[1];
            ans[6] = subnetmaskBytes[2];
            ans[7] = subnetmaskBytes[3];
            ans[8] = gatewayBytes[0];
            ans[9] = gatewayBytes[1];
            ans[10] = gatewayBytes[2];
            ans[11] = gatewayBytes[3];

        // 完成
        Finish:

            return ans;
        }

        /// <summary>
        /// Wraps the whole 12-byte block in one OctetString under the fixed OID, so the device gets
        /// all three settings as a single variable in one set request. The returned list always
        /// holds exactly one entry.
        /// </summary>
        private IList<Variable> GetRequestVariableList(byte[] param)
        {
            List<Variable> ans = new List<Variable>();

            // -------设备自身网络配置
            string stxMethodOfRequest = "1.3.6.1.4.1.99619.4.2.2.9";
            ObjectIdentifier oidMethodOfRequest = new ObjectIdentifier(stxMethodOfRequest);
            OctetString os = null;
            os = new OctetString(param);
            Variable vItem = new Variable(oidMethodOfRequest, os);
            ans.Add(vItem);

            return ans;
        }

        /// <summary>
        /// Returns the raw content bytes of the reply's first variable. It returns null when the
        /// list is null or empty, when the first item or its data is null, or when the value is not
        /// an SNMP octet string.
        /// </summary>
        private byte[] UnpackResponseVariableList(IList<Variable> param)
        {
            byte[] ans = null;

            if (param == null)
            {
                goto Finish;
            }
            if (param.Count < 1)
            {
                goto Finish;
            }
            // 解析
            Variable item = param[0];
            if (item == null)
            {
                goto Finish;
            }
            ISnmpData data = item.Data;
            if (data == null)
            {
                goto Finish;
            }
            SnmpType snmpType = data.TypeCode;
            // The type code rules out other SNMP types before the cast, so the as-cast below only
            // guards the same case again.
            if (snmpType != SnmpType.OctetString)
            {
                goto Finish;
            }
            OctetString obj = data as OctetString;
            if (obj == null)
            {
                goto Finish;
            }
            // GetRaw gives the octet string's content bytes, the same form as the 12-byte array
            // passed to CompareRaw.
            ans = obj.GetRaw();

        Finish:

            return ans;
        }

        /// <summary>
        /// Null and empty arrays count as equal to each other; otherwise both must have the same
        /// length and the same byte at every index. For example, 12 sent bytes against a null reply
        /// give false (12 against 0), and a reply that differs only in byte 11 gives false at i =
        /// 11. ans starts true, so only an explicit mismatch turns it false.
        /// </summary>
        private bool CompareRaw(byte[] raw1, byte[] raw2)
        {
            bool ans = true;

            if (raw1 == null)
            {
                // ok, null
                if (raw2 == null)
                {
                    ans = true;
                }
                else
                {
                    // null, length = 0
                    if (raw2.Length < 1)
                    {
                        ans = true;
                    }
                    else
                    {
                        ans = false;
                    }
                }
            }
            else
            {
                // raw1 length = 0
                if (raw1.Length < 1)
                {
                    if (raw2 == null)
                    {
                        ans = true;
                    }
                    else
                    {
                        // null, length = 0
                        if (raw2.Length < 1)
                        {
                            ans = true;
                        }
                        else
                        {
                            ans = false;
                        }
                    }
                }
                // raw1 length > 0
                else
                {
                    int raw1Length = raw1.Length;
                    // raw2 may be null here when raw1 is non-empty; it then counts as length 0.
                    int raw2Length = raw2 == null ? 0 : raw2.Length;
                    // 长度相同
                    if (raw1Length == raw2Length)
                    {
                        // Runs only when the lengths match and raw1 is non-empty, so raw2 is
                        // non-null here and raw2[i] stays in range.
                        for (int i = 0; i < raw1Length; i++)
                        {
                            byte b1 = raw1[i];
                            byte b2 = raw2[i];
                            if (b1 != b2)
                            {
                                ans = false;
                                // Stops at the first differing byte; later bytes are not examined.
                                break;
                            }

                        }
                    }
                    else
                    {
                        ans = false;
                    }
                }
            }

            return ans;
        }
    }
}
