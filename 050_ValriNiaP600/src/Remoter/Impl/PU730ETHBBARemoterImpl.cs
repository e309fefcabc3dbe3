/*
 * Writes a device's MAC address over SNMP v2c and checks the agent's echo. UpdateMACAddress takes
 * a JSON object: its top-level IPAddress names the device to contact, and ETH.MACAddress holds the
 * value to write. A missing or empty MAC address falls back to a fixed string. The method sends
 * one SET carrying that string as a UTF-8 OctetString, waits at most 1000 ms, and validates the
 * reply step by step. It returns true only when the echoed identifier matches the request and the
 * echoed text equals the sent string.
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
    public class PU730ETHBBARemoterImpl : IPU730ETHBBARemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IPU730ETHBBARemoter 成员方法

        /// <summary>
        /// 修改MAC地址
        /// </summary>
        /// <param name="param">网络端口信息</param>
        /// <returns>
        /// bool 是否成功
        /// </returns>
        public bool UpdateMACAddress(JToken param)
        {
            log.Debug("修改MAC地址...");

            bool result = false;

            while (true)
            {
                // Every early break leaves result false, so any rejected input or reply returns
                // false.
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

                //读取需要设置的MAC地址
                string mac = null;
                // If ETH is absent, mac stays null and the fixed fallback below is used.
                JToken subNetMask = param["ETH"];
                if (subNetMask != null)
                {
                    mac = subNetMask.Value<string>("MACAddress");
                }
                if (string.IsNullOrEmpty(mac))
                {
                    mac = "6A:69:75:18:68:D4";
                }

                //请求参数
                string identifierAddress = "1.3.6.1.4.1.99619.4.2.3.7";
                ObjectIdentifier identifier = new ObjectIdentifier(identifierAddress);
                IList<Variable> responseVariableList = null;
                try
                {
                    // Set blocks for at most 1000 ms. A timeout or failed exchange throws, and the
                    // catch turns it into a false result.
                    responseVariableList = Messenger.Set(VersionCode.V2, new IPEndPoint(ipAddress0, 161), new OctetString(SNMPSettings.Community), new List<Variable> { new Variable(identifier, new OctetString(mac, Encoding.UTF8)) }, 1000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "MAC地址设置失败");
                    break;
                }

                // The numbers in these log messages (1, 2, 3) show which of the first three reply
                // checks failed.
                if (responseVariableList == null)
                {
                    log.Error("MAC地址设置失败1");
                    break;
                }

                if (responseVariableList.Count < 1)
                {
                    log.Error("MAC地址设置失败2");
                    break;
                }

                Variable responseVariable = responseVariableList[0];
                if (responseVariable == null)
                {
                    log.Error("MAC地址设置失败3");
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

                // Identifiers are compared in their dotted string form, so a reply for any other
                // identifier is rejected.
                if (responseIdentifierAddress != identifierAddress)
                {
                    log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", identifierAddress, responseIdentifierAddress);
                    break;
                }

                ISnmpData responseData = responseVariable.Data;
                if (responseData == null)
                {
                    log.Error("无法获取响应数据");
                    break;
                }

                // The encoded bytes are only written to the debug log below. The comparison uses
                // the decoded string instead.
                byte[] responseDataByteArray = responseData.ToBytes();
                if (responseDataByteArray == null)
                {
                    log.Error("无法获取响应数据字节数组");
                    break;
                }

                //输出响应数据
                int responseDataByteArrayLength = responseDataByteArray.Length;
                // Produces text like "ResponseDataByteArray: [4, 2, 65]", with ", " before every
                // byte after the first. An empty array logs "ResponseDataByteArray: []".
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

                OctetString responseData0 = null;
                // A direct cast throws InvalidCastException when the agent returns another SNMP
                // type. The exception is caught here and treated as failure.
                try
                {
                    responseData0 = (OctetString)responseData;
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将响应字节数组转化为字符串");
                    break;
                }

                string responseData0Str = responseData0.ToString(Encoding.UTF8);
                if (string.IsNullOrEmpty(responseData0Str))
                {
                    log.Error("无法获取MAC地址字符串");
                    break;
                }

                // The string comparison is ordinal and case-sensitive, so sending "aa:bb" and
                // receiving "AA:BB" returns false.
                if (mac == responseData0Str)
                {
                    //设置成功
                    result = true;
                }
                else
                {
                    log.Error("MAC地址修改失败");
                }

                break;
            }

            log.Debug("修改完成");

            return result;
        }

        #endregion
    }
}
