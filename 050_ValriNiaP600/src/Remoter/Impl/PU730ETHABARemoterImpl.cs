/*
 * Sets a remote device's MAC address over SNMP and reports whether the device echoed it back.
 * UpdateMACAddress reads the target address from the JSON parameter. When ETH.MACAddress is
 * missing or empty it falls back to a built-in MAC string, then sends one v2c set to UDP port 161
 * with a 1000 ms timeout. The first variable of the reply must carry the same OID and decode as an
 * octet string whose UTF-8 text equals the sent MAC. Every failure jumps to the Finish label,
 * which writes the completion line and returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using NLog;
using Newtonsoft.Json.Linq;

using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// 恒温晶振、检定系统、型号为：PU730-ETH-A，
    /// 设备名称为：PU730-ETH-A 精密时间单位 产品条码号： 0822009、0822010、
    /// 设备的远程操作实现器
    /// 型号指向设备为“恒温晶振主机”
    /// 封闭程序修改MAC地址
    /// 使用SNMP协议获取设备数据
    /// </summary>
    [Obsolete]
    public class PU730ETHABARemoterImpl : IPU730ETHABARemoter
    {
        /// <summary>
        /// One static logger is shared by every instance; every step and failure path below writes
        /// to it.
        /// </summary>
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Sets the device MAC address with one SNMP set. param must carry "IPAddress" for the
        /// target device and may carry "ETH.MACAddress"; it returns true only when the reply echoes
        /// the same OID and the MAC that was sent.
        /// </summary>
        public bool UpdateMACAddress(JToken param)
        {
            log.Debug("修改MAC地址...");
            // Stays false unless the echoed MAC matches at the very end; every early exit to
            // Finish leaves it false.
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
                        // Parse throws for text that is not an address; that is caught and ends
                        // the call with false. IPv6 text also parses and is used as the target
                        // unchanged.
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
                    // 修改MAC地址
                    string mac = null;
                    // ETH is optional; when it is absent the lookup gives null and the default MAC
                    // below is sent instead.
                    JToken ethConfig = param["ETH"];
                    if (ethConfig != null)
                    {
                        mac = ethConfig.Value<string>("MACAddress");
                    }
                    // MACAddress: "6A:69:75:18:68:D4"
                    if (string.IsNullOrEmpty(mac) == true)
                    {
                        // Fallback for a missing or empty MAC, so a call that carries only
                        // IPAddress still sends a set request.
                        mac = "6A:69:75:18:68:D4";
                    }
                    // The OID is kept as a string because the OID of the reply is later compared
                    // with it as dotted text.
                    string stxMethodOfRequest = "1.3.6.1.4.1.99619.4.2.2.7";
                    ObjectIdentifier oidMethodOfRequest = new ObjectIdentifier(stxMethodOfRequest);
                    IList<Variable> responseVariableList = null;
                    // Messenger.Set sends a v2c SetRequest with the shared SNMPSettings.Community
                    // and waits up to 1000 ms. Any exception it raises, such as a timeout, ends
                    // the call here with false.
                    try
                    {
                        // SNMP V2C
                        responseVariableList = Messenger.Set(VersionCode.V2
                            , new System.Net.IPEndPoint(ipAddr, 161)
                            , new OctetString(SNMPSettings.Community)
                            , new List<Variable>() {
                                new Variable(oidMethodOfRequest,
                                new OctetString(mac, System.Text.Encoding.UTF8))
                            }
                            , 1000);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "MAC地址设置失败");
                        goto Finish;
                    }
                    #region 与设备通讯

                    #region 解析响应数据
                    // 设备响应失败
                    if (responseVariableList == null)
                    {
                        log.Error("MAC地址设置失败1");
                        goto Finish;
                    }
                    // An empty variable list is treated the same as no reply at all.
                    if (responseVariableList.Count < 1)
                    {
                        log.Error("MAC地址设置失败2");
                        goto Finish;
                    }
                    // 解析
                    Variable item = responseVariableList[0];
                    if (item == null)
                    {
                        log.Error("MAC地址设置失败3");
                        goto Finish;
                    }
                    ObjectIdentifier idMethodOfResponse = item.Id;
                    if (idMethodOfResponse == null)
                    {
                        log.Error("无法获取响应的请求方法");
                        goto Finish;
                    }
                    string stxMethodOfResponse = idMethodOfResponse.ToString();
                    if (string.IsNullOrEmpty(stxMethodOfResponse) == true)
                    {
                        log.Error("无法获取响应方法的字符串");
                        goto Finish;
                    }
                    // Only the first reply variable is checked, and its OID must equal the request
                    // OID exactly as text.
                    if (stxMethodOfResponse != stxMethodOfRequest)
                    {
                        log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}"
                            , stxMethodOfRequest
                            , stxMethodOfResponse);
                        goto Finish;
                    }
                    ISnmpData data = item.Data;
                    if (data == null)
                    {
                        log.Error("无法获取响应数据");
                        goto Finish;
                    }
                    // These bytes only feed the debug line built below; the success check uses the
                    // decoded string, not this array.
                    byte[] bytesOfResponse = data.ToBytes();
                    if (bytesOfResponse == null)
                    {
                        log.Error("无法获取响应数据字节数组");
                        goto Finish;
                    }
                    int bytesOfResponseLen = bytesOfResponse.Length;
                    StringBuilder buffer = new StringBuilder("ResponseDataByteArray: [");
                    // The guard only skips the loop; an empty array still logs
                    // "ResponseDataByteArray: []".
                    if (bytesOfResponseLen > 0)
                    {
                        for (int i = 0; i < bytesOfResponseLen; i++)
                        {
                            if (i > 0)
                            {
                                buffer.Append(", ");
                            }
                            buffer.Append(bytesOfResponse[i].ToString());
                        }
                    }
                    buffer.Append("]");
                    log.Debug(buffer.ToString());
                    // 解析响应数据
                    OctetString result = null;
                    // A reply of any other SNMP type makes the cast throw, which is logged and
                    // ends the call with false.
                    try
                    {
                        // The OctetString is taken from the decoded reply value, so only the
                        // string content is read back.
                        result = (OctetString)data;
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将响应字节数组转化为字符串");
                        goto Finish;
                    }
                    // The reply is decoded as UTF-8, the same encoding used for the request
                    // string, so the two can be compared as plain strings.
                    string macOfResponse = result.ToString(System.Text.Encoding.UTF8);
                    if (string.IsNullOrEmpty(macOfResponse) == true)
                    {
                        log.Error("无法获取MAC地址字符串");
                        goto Finish;
                    }
                    // 根据请求,判定设置是否成功
                    if (mac == macOfResponse)
                    {
                        // Reached only when the echoed text equals the sent MAC character for
                        // character, so case counts: sending "6a:69:75:18:68:d4" and getting back
                        // "6A:69:75:18:68:D4" is a failure.
                        ans = true;
                    }
                    else
                    {
                        log.Error("MAC地址修改失败");
                        goto Finish;
                    }
                    #endregion

                    #endregion

                }
                // IP地址不合规
                else
                {
                    // An empty IPAddress leaves without an error log; only the completion line at
                    // Finish is written.
                    goto Finish;
                }
            }
            // 参数为空
            else
            {
                goto Finish;
            }

        // Single exit for every path, so the completion message is logged whether the set
        // succeeded or not.
        Finish:
            log.Debug("修改完成");

            return ans;
        }

    }
}
