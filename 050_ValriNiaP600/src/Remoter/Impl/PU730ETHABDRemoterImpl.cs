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
    /// 封闭程序修改子网掩码
    /// 使用SNMP协议获取设备数据
    /// </summary>
    [Obsolete]
    public class PU730ETHABDRemoterImpl : IPU730ETHABDRemoter
    {
        /// <summary>
        /// Static logger shared by all instances of this remoter.
        /// </summary>
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        public bool UpdateSubNetMask(JToken param)
        {
            log.Debug("修改子网掩码...");
            // Left false on every early exit; set true only when the echoed mask bytes match.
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
                        // Parse failure of the target address is logged and ends the call with
                        // false.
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
                    // 修改设备的子网掩码
                    string subnetmask = null;
                    JToken ethConfig = param["ETH"];
                    if (ethConfig != null)
                    {
                        // The mask is read only from the nested ETH object, not from the top level
                        // of param.
                        subnetmask = ethConfig.Value<string>("SubNetMask");
                    }
                    if (string.IsNullOrEmpty(subnetmask) == true)
                    {
                        subnetmask = "0.0.0.0";
                    }
                    System.Net.IPAddress subnetmaskAddr = null;
                    try
                    {
                        subnetmaskAddr = System.Net.IPAddress.Parse(subnetmask);
                    }
                    catch (Exception e)
                    {
                        log.Error(e
                            , "子网掩码不合法: SubNetMask: {0}"
                            , subnetmask);
                        goto Finish;
                    }
                    // Only a 4-byte IPv4 form passes; a 16-byte IPv6 value ends the call with
                    // false and no error log.
                    byte[] subnetmaskBytes = subnetmaskAddr.GetAddressBytes();
                    if (subnetmaskBytes == null)
                    {
                        goto Finish;
                    }
                    if (subnetmaskBytes.Length != 4)
                    {
                        goto Finish;
                    }
                    // 修整字节序，符合协议要求
                    byte[] data = new byte[4];
                    data[0] = subnetmaskBytes[0];
                    data[1] = subnetmaskBytes[1];
                    data[2] = subnetmaskBytes[2];
                    data[3] = subnetmaskBytes[3];
                    // The mask bytes are sent as an SNMP IpAddress value.
                    ISnmpData d = new IP(data);
                    if (d == null)
                    {
                        goto Finish;
                    }
                    // Kept as a string so the OID of the reply can be compared with it as text.
                    string stxMethodOfRequest = "1.3.6.1.4.1.99619.4.2.2.4";
                    ObjectIdentifier oidMethodOfRequest = new ObjectIdentifier(stxMethodOfRequest);
                    IList<Variable> responseVariableList = null;
                    // Set waits up to 1000 ms; any exception, such as a timeout, is logged and
                    // returns false.
                    try
                    {
                        // SNMP V2C
                        responseVariableList = Messenger.Set(VersionCode.V2
                            , new System.Net.IPEndPoint(ipAddr, 161)
                            , new OctetString(SNMPSettings.Community)
                            , new List<Variable>() {
                                new Variable(oidMethodOfRequest, d)
                            }
                            , 1000);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "子网掩码设置失败");
                        goto Finish;
                    }
                    #region 与设备通讯
                    #region 解析响应数据
                    // 设备响应失败
                    if (responseVariableList == null)
                    {
                        log.Error("子网掩码设置失败1");
                        goto Finish;
                    }
                    if (responseVariableList.Count < 1)
                    {
                        log.Error("子网掩码设置失败2");
                        goto Finish;
                    }
                    // 解析
                    Variable item = responseVariableList[0];
                    if (item == null)
                    {
                        log.Error("子网掩码设置失败3");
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
                    // A reply naming any other OID is a failure, whatever value it carries.
                    if (stxMethodOfResponse != stxMethodOfRequest)
                    {
                        log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}"
                            , stxMethodOfRequest
                            , stxMethodOfResponse);
                        goto Finish;
                    }
                    ISnmpData data1 = item.Data;
                    if (data1 == null)
                    {
                        log.Error("无法获取响应数据");
                        goto Finish;
                    }
                    // The reply's content bytes, when it is an IP address value.
                    byte[] bytesOfResponse = data1 is IP ? ((IP)data1).GetRaw() : null;
                    // Null here means the reply value was not an SNMP IpAddress; this path returns
                    // false without throwing.
                    if (bytesOfResponse == null)
                    {
                        log.Error("无法获取响应数据字节数组");
                        goto Finish;
                    }
                    int bytesOfResponseLen = bytesOfResponse.Length;
                    StringBuilder buffer = new StringBuilder("ResponseDataByteArray: [");
                    // Builds a decimal byte list for the debug log only; it does not affect the
                    // result.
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
                    // 子网掩码 长度 = 4
                    if (bytesOfResponseLen != 4)
                    {
                        // Lengths other than 4 are rejected first, which keeps the indexed loop
                        // below within bounds.
                        log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}"
                            , bytesOfResponseLen);
                        goto Finish;
                    }
                    // 比对数组
                    bool cmp = true;
                    int idx = 0;
                    // Stops at the first differing byte. Sending 255,255,255,0 and receiving
                    // 255,255,0,0 stops at idx 2 with cmp false.
                    while (idx < 4)
                    {
                        byte b1 = data[idx];
                        byte b2 = bytesOfResponse[idx];
                        if (b1 != b2)
                        {
                            cmp = false;
                            break;
                        }
                        ++idx;
                    }
                    // 根据请求,判定设置是否成功
                    if (cmp == true)
                    {
                        ans = true;
                    }
                    else
                    {
                        log.Error("子网掩码修改失败");
                        goto Finish;
                    }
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

        // Common exit, so the completion message appears whether or not the mask was changed.
        Finish:
            log.Debug("修改完成");

            return ans;
        }

    }
}
