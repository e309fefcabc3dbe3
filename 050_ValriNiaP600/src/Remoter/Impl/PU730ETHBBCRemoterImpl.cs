/*
 * Sets a device's IP address over SNMP v2c and verifies it through the echoed value.
 * UpdateIPAddress contacts the device named by the top-level IPAddress and takes the new address
 * from ETH.IPAddress, which defaults to 0.0.0.0. It encodes that address as a 4-byte SNMP
 * IpAddress value and sends one SET under a fixed identifier with a 1000 ms timeout. The reply
 * then goes through a chain of checks. The method returns true only when the reply names the same
 * identifier and carries exactly the 4 bytes sent; every failure path logs and returns false.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// The Obsolete attribute makes the compiler warn wherever this class is referenced.
    /// </summary>
    [Obsolete]
    public class PU730ETHBBCRemoterImpl : IPU730ETHBBCRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IPU730ETHBBCRemoter 成员方法

        /// <summary>
        /// 修改IP地址
        /// </summary>
        /// <param name="param">网络端口信息</param>
        /// <returns>
        /// bool 是否成功
        /// </returns>
        public bool UpdateIPAddress(JToken param)
        {
            log.Debug("修改IP地址...");

            bool result = false;

            while (true)
            {
                if (param == null)
                {
                    break;
                }

                //读取IP地址
                string ipAddress = param.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddress))
                {
                    break;
                }

                //尝试将IP地址字符串解析成System.Net.IPAddress
                IPAddress ipAddress0 = null;
                try
                {
                    ipAddress0 = IPAddress.Parse(ipAddress);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", new object[] { ipAddress });
                    break;
                }

                //读取需要设置的IP地址
                string eip = null;
                JToken eth = param["ETH"];
                if (eth != null)
                {
                    eip = eth.Value<string>("IPAddress");
                }
                if (string.IsNullOrEmpty(eip))
                {
                    eip = "0.0.0.0";
                }

                //将ETH IP地址解析成System.Net.IPAddress
                IPAddress ethAddress = null;
                try
                {
                    ethAddress = IPAddress.Parse(eip);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "IP地址不合法: IPAddress: {0}", new object[] { eip });
                    break;
                }

                // GetAddressBytes gives 4 bytes for IPv4 and 16 for IPv6, so the length check
                // below rejects IPv6 text.
                byte[] ipAddressByteArray = ethAddress.GetAddressBytes();

                if (ipAddressByteArray == null)
                {
                    break;
                }

                if (ipAddressByteArray.Length != 4)
                {
                    break;
                }

                byte[] ipAddressByteArray4 = new byte[4];

                ipAddressByteArray4[0] = ipAddressByteArray[0];
                ipAddressByteArray4[1] = ipAddressByteArray[1];
                ipAddressByteArray4[2] = ipAddressByteArray[2];
                ipAddressByteArray4[3] = ipAddressByteArray[3];

                // The IP type sends the bytes as an SNMP IpAddress value rather than an
                // OctetString. The reply is therefore expected in the same type.
                ISnmpData responseData = new IP(ipAddressByteArray4);
                if (responseData == null)
                {
                    break;
                }

                //请求参数
                string identifierAddress = "1.3.6.1.4.1.99619.4.2.3.3";
                ObjectIdentifier identifier = new ObjectIdentifier(identifierAddress);
                IList<Variable> responseVariableList = null;
                try
                {
                    // Set blocks for at most 1000 ms. A timeout or failed exchange throws, and the
                    // catch turns it into a false result.
                    responseVariableList = Messenger.Set(VersionCode.V2, new IPEndPoint(ipAddress0, 161), new OctetString(SNMPSettings.Community), new List<Variable> { new Variable(identifier, responseData) }, 1000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "IP地址设置失败");
                    break;
                }

                // The numbers in these log messages (1, 2, 3) show which of the first three reply
                // checks failed.
                if (responseVariableList == null)
                {
                    log.Error("IP地址设置失败1");
                    break;
                }

                if (responseVariableList.Count < 1)
                {
                    log.Error("IP地址设置失败2");
                    break;
                }

                Variable responseVariable = responseVariableList[0];
                if (responseVariable == null)
                {
                    log.Error("IP地址设置失败3");
                    break;
                }

                ObjectIdentifier responseIdentifier = responseVariable.Id;
                if (responseIdentifier == null)
                {
                    log.Error("无法获取响应的请求方法");
                    break;
                }

                string responseIdentifierAddress = responseIdentifier.ToString();
                if (string.IsNullOrEmpty(responseIdentifierAddress))
                {
                    log.Error("无法获取响应方法的字符串");
                    break;
                }

                // Identifiers are compared in dotted string form, so a reply for another
                // identifier is rejected.
                if (responseIdentifierAddress != identifierAddress)
                {
                    log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", identifierAddress, responseIdentifierAddress);
                    break;
                }

                ISnmpData responseData0 = responseVariable.Data;
                if (responseData0 == null)
                {
                    log.Error("无法获取响应数据");
                    break;
                }

                // A reply of any type other than IP gives null here and fails the next check,
                // instead of throwing a cast exception.
                byte[] responseDataByteArray = responseData0 is IP ? ((IP)responseData0).GetRaw() : null;
                if (responseDataByteArray == null)
                {
                    log.Error("无法获取响应数据字节数组");
                    break;
                }

                //输出响应数据
                int responseDataByteArrayLength = responseDataByteArray.Length;
                // Logs text like "ResponseDataByteArray: [10, 0, 0, 5]" at debug level before the
                // length check.
                StringBuilder strbld = new StringBuilder("ResponseDataByteArray: [");
                if (responseDataByteArrayLength > 0)
                {
                    for (int j = 0; j < responseDataByteArrayLength; j++)
                    {
                        if (j > 0)
                        {
                            strbld.Append(", ");
                        }

                        strbld.Append(responseDataByteArray[j].ToString());
                    }
                }
                strbld.Append("]");
                log.Debug(strbld.ToString());

                // The length is checked before the loop below reads four positions, so a shorter
                // reply cannot be indexed past its end.
                if (responseDataByteArrayLength != 4)
                {
                    log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}", new object[] { responseDataByteArrayLength });
                    break;
                }

                bool responseCompare = true;
                // Compares position by position. Sending [10,0,0,5] and receiving [10,0,0,6] sets
                // responseCompare to false at index 3.
                for (int j = 0; j < 4; j++)
                {
                    byte v1 = ipAddressByteArray4[j];
                    byte v2 = responseDataByteArray[j];
                    if (v1 != v2)
                    {
                        responseCompare = false;
                        break;
                    }
                }

                if (responseCompare)
                {
                    //设置成功
                    result = true;
                }
                else
                {
                    log.Error("IP地址修改失败");
                }

                break;
            }

            log.Debug("修改完成");

            return result;
        }

        #endregion
    }
}
