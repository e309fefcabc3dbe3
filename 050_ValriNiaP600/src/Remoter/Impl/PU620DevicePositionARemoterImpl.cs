/*
 * Reads a device position from a remote SNMP agent and returns it as JSON. GetDevicePosition
 * parses the IP text and sends one SNMPv2c Get for a fixed OID. It checks that the first returned
 * variable names that same OID, and accepts the value only when it is an Integer32, which it turns
 * into its decimal string. Each failed check breaks out of the do/while(false) block to the single
 * exit that builds the {Error, DevicePosition} object.
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using TorvoLin.Common.TATK;
using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Remoter.Impl
{
    [Obsolete]
    public class PU620DevicePositionARemoterImpl : IPU620DevicePositionARemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region IPU620DevicePositionARemoter接口方法

        /// <summary>
        /// Example: an Integer32 reply of 7 for the requested OID gives Error false and
        /// DevicePosition "7". An octet string reply for that OID gives Error false and a null
        /// position.
        /// </summary>
        public JToken GetDevicePosition(string param)
        {
            log.Debug("获取设备位置...");

            // Cleared only once the reply names the requested OID; every earlier failure reports
            // Error true with a null position.
            bool result_error = true;
            string result_devicePosition = null;
            do
            {
                // 检测远程设备，并获取IP地址
                if (String.IsNullOrEmpty(param))
                {
                    break;
                }

                IPAddress ipAddress = null;
                try
                {
                    // Parse throws on text that is not a literal IPv4 or IPv6 address, and that
                    // ends the attempt.
                    ipAddress = IPAddress.Parse(param);
                }
                catch (Exception e)
                {
                    log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param);
                    break;
                }

                string request_methodString = "1.3.6.1.4.1.99619.2.1.10";
                ObjectIdentifier requestMethodID = new ObjectIdentifier(request_methodString);
                IList<Variable> variableList = null;
                try
                {
                    // SNMPv2c Get to agent port 161, using the community from
                    // SNMPSettings.Community and a 3000 ms timeout. A timeout or an error reply
                    // surfaces as an exception here.
                    variableList = Messenger.Get(VersionCode.V2,
                                new IPEndPoint(ipAddress, 161),
                                new OctetString(SNMPSettings.Community),
                                new List<Variable> { new Variable(requestMethodID) },
                                3000);
                }
                catch (Exception e)
                {
                    log.Error(e, "设备位置获取失败");
                    break;
                }

                if (variableList == null)
                {
                    log.Error("设备位置获取失败1");
                    break;
                }
                if (variableList.Count < 1)
                {
                    log.Error("设备位置获取失败2");
                    break;
                }

                Variable responeVariable = variableList[0];
                if (responeVariable == null)
                {
                    log.Error("设备位置获取失败3");
                    break;
                }

                ObjectIdentifier responsedMethodID = responeVariable.Id;
                if (responsedMethodID == null)
                {
                    log.Error("无法获取响应的请求方法");
                    break;
                }

                string responseMethodString = responsedMethodID.ToString();
                if (String.IsNullOrEmpty(responseMethodString))
                {
                    log.Error("无法获取响应方法的字符串");
                    break;
                }

                // Compared as dotted strings, so the reply must name exactly the requested object.
                if (responseMethodString != request_methodString)
                {
                    log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", request_methodString, responseMethodString);
                    break;
                }

                // Error stays false from here even when later steps break. Error false with a null
                // position means the agent answered for the right OID, but the value was not a
                // usable integer.
                result_error = false;

                ISnmpData responseData = responeVariable.Data;
                if (responseData == null)
                {
                    log.Error("无法获取响应数据");
                    break;
                }

                // ToBytes gives the BER encoding of the value with its type and length bytes, so
                // the dump below is longer than the value itself. For example, an Integer32 of 7
                // logs [2, 1, 7].
                byte[] responseDataByteArray = responseData.ToBytes();

                if(responseDataByteArray == null)
                {
                    log.Error("无法获取响应数据字节数组");
                    break;
                }

                int arrayLength = responseDataByteArray.Length;
                StringBuilder arrayDataBuilder = new StringBuilder("ResponseDataByteArray: [");
                if (arrayLength > 0)
                {
                    for (int index = 0; index < arrayLength; ++index)
                    {
                        if (index > 0)
                        {
                            arrayDataBuilder.Append(", ");
                        }
                        arrayDataBuilder.Append(responseDataByteArray[index].ToString());
                    }
                }
                arrayDataBuilder.Append("]");
                log.Debug(arrayDataBuilder.ToString());

                // The type code is checked before the cast, so a reply of any other SNMP type
                // falls to the else branch.
                if(responseData.TypeCode == SnmpType.Integer32)
                {
                    Integer32 result_integer32 = responseData as Integer32;
                    if(result_integer32 == null)
                    {
                        log.Error("无法获取32位正整数");
                        break;
                    }
                    // ToInt32 gives the signed value, so a negative position such as -3 becomes
                    // "-3".
                    result_devicePosition = result_integer32.ToInt32().ToString();
                }
                else
                {
                    // Any other type carries no position, so DevicePosition stays null.
                    log.Error("响应数据类型不是Integer32: {0}", responseData.TypeCode);
                    break;
                }

            } while (false);

            var rspJson = new JObject();
            rspJson["Error"] = result_error;
            // DevicePosition is stored as a JSON string rather than a number, or as JSON null when
            // no position was read.
            rspJson["DevicePosition"] = result_devicePosition;

            log.Debug("获取完成");

            return rspJson;

        }

        #endregion IPU620DevicePositionARemoter接口方法
    }
}
