/*
 * Queries one remote device over SNMP for its type string and returns it as JSON. GetDeviceType
 * parses param as an IP address, sends one SNMPv2c GET for a fixed OID to UDP port 161, and walks
 * the reply through nested checks: the list, its first variable, that variable's OID, then its
 * data. The data must be an OctetString, whose raw bytes are logged and decoded as UTF-8. Failed
 * checks are logged and fall through to one exit, where CreateResult builds the Error and
 * DeviceType JObject.
 */
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Has no per-instance state; the static logger is its only field, so calls share nothing else.
    /// </summary>
    [Obsolete]
    public class PU620DeviceTypeARemoterImpl : IPU620DeviceTypeARemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// On success the result looks like {"Error": false, "DeviceType": "AB"}; failures while
        /// parsing the address or sending the request are caught and reported through the Error
        /// flag.
        /// </summary>
        public JToken GetDeviceType(string param)
        {
            log.Debug("获取设备类型...");

            // Starts true and is cleared only when the reply's OID matches the request, so each
            // exit taken earlier reports a failure.
            bool error = true; //是否为错误信息
            string deviceType = null; //设备类型

            // A null or empty param skips the query entirely and yields {"Error": true,
            // "DeviceType": null}.
            if (!string.IsNullOrEmpty(param))
            {
                //远程设备的IP地址
                IPAddress remoteIPAddress = null;
                // IPAddress.Parse throws for text that is not an address, such as a host name; the
                // input is logged and an error result returned at once.
                try
                {
                    remoteIPAddress = IPAddress.Parse(param);
                }
                catch (Exception e)
                {
                    log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param);
                    return CreateResult(error, deviceType);
                }

                //设备类型
                string requestMethod = "1.3.6.1.4.1.99619.2.1.2";
                // The dotted text is also held in requestMethod, since the reply's OID is compared
                // with it as a string further on.
                ObjectIdentifier objectIdentifier = new ObjectIdentifier(requestMethod);
                IList<Variable> variables = null;

                try
                {
                    // A single GET for this one OID, with the community from
                    // SNMPSettings.Community and a 3000 ms timeout; a timeout or any other failure
                    // of the exchange is caught below.
                    variables = Messenger.Get(VersionCode.V2, //指定SNMP版本号: 0->V1, 1->V2c, 3->V3

                            new IPEndPoint(remoteIPAddress, 161),
                            new OctetString(SNMPSettings.Community),
                            new List<Variable> { new Variable(objectIdentifier) },
                            3000);
                }
                catch (Exception e)
                {
                    log.Error(e, "设备类型获取失败");
                    return CreateResult(error, deviceType);
                }

                // Each nested check below guards one step of reading the reply, and each else
                // branch logs a distinct message before the shared return at the end.
                if (variables != null)
                {
                    if (variables.Count >= 1)
                    {
                        Variable variable = variables[0];
                        if (variable != null)
                        {
                            //获取相应的请求方法
                            ObjectIdentifier responseMethod = variable.Id;
                            if (responseMethod != null)
                            {
                                string responseMethodLiteral = responseMethod.ToString();
                                if (!string.IsNullOrEmpty(responseMethodLiteral))
                                {
                                    // The match must be exact, so a reply for any other OID, even
                                    // one that extends the requested one, is logged and Error
                                    // stays true.
                                    if (responseMethodLiteral == requestMethod)
                                    {
                                        error = false; //没有异常

                                        //获取返回数据
                                        ISnmpData responseData = variable.Data;
                                        if (responseData != null)
                                        {
                                            //&: 返回数据的字节数组表述
                                            byte[] responseDataByteArray = (responseData as OctetString)?.GetRaw();
                                            if (responseDataByteArray != null)
                                            {
                                                //打印reponseDataByteArray
                                                int responseDataByteArrayLength = responseDataByteArray.Length;
                                                // Builds a debug line such as
                                                // "ResponseDataByteArray: [65, 66]", each byte in
                                                // decimal; an empty array gives
                                                // "ResponseDataByteArray: []".
                                                StringBuilder stringBuilder = new StringBuilder("ResponseDataByteArray: [");
                                                if (responseDataByteArrayLength > 0)
                                                {
                                                    for (int i = 0; i < responseDataByteArrayLength; i++)
                                                    {
                                                        if (i > 0)
                                                        {
                                                            stringBuilder.Append(", ");
                                                        }
                                                        stringBuilder.Append(responseDataByteArray[i].ToString());
                                                    }
                                                }
                                                stringBuilder.Append("]");
                                                log.Debug(stringBuilder.ToString());

                                                //&: 返回数据的OCTET STRING表示
                                                OctetString responseDataOctetString = null;
                                                try
                                                {
                                                    // Places the same raw bytes in a new OctetString so
                                                    // that the decode below can name its encoding
                                                    // explicitly.
                                                    responseDataOctetString = new OctetString(responseDataByteArray);
                                                }
                                                catch (Exception e)
                                                {
                                                    log.Error(e, "无法将响应字节数组转化为字符串");
                                                }

                                                //&: 返回数据的字符串表述
                                                string deviceTypeLiteral = responseDataOctetString.ToString(Encoding.UTF8);
                                                if (!string.IsNullOrEmpty(deviceTypeLiteral))
                                                {
                                                    deviceType = deviceTypeLiteral;
                                                }
                                                else
                                                {
                                                    log.Error("无法获取设备类型字符串");
                                                }
                                            }
                                            else
                                            {
                                                log.Error("无法获取响应数据字节数组");
                                            }
                                        }
                                        else
                                        {
                                            log.Error("无法获取响应数据");
                                        }
                                    }
                                    else
                                    {
                                        log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", requestMethod, responseMethodLiteral);
                                    }
                                }
                                else
                                {
                                    log.Error("无法获取响应方法的字符串");
                                }
                            }
                            else
                            {
                                log.Error("无法获取响应的请求方法");
                            }
                        }
                        else
                        {
                            log.Error("设备类型获取失败3");
                        }
                    }
                    else
                    {
                        log.Error("设备类型获取失败2");
                    }
                }
                else
                {
                    log.Error("设备类型获取失败1");
                }
            }

            return CreateResult(error, deviceType);
        }

        /// <summary>
        /// Each normal return of GetDeviceType passes through here, so the completion debug message
        /// is logged once per call; a null deviceType becomes a JSON null under "DeviceType".
        /// </summary>
        private static JToken CreateResult(bool error, string deviceType)
        {
            JObject result = new JObject();

            result["Error"] = error;
            result["DeviceType"] = deviceType;

            log.Debug("获取完成");
            return result;
        }
    }
}
