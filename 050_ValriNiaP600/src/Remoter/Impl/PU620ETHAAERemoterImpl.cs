/*
 * Reads a remote device's gateway address over SNMP and returns it in a JSON object with Error and
 * Gateway keys. GetGateway validates the target address and sends one SNMPv1 get. It confirms that
 * the reply's object identifier matches the request. It then accepts only an IpAddress value of
 * four bytes and converts it to text. Each rejected step logs and breaks out, leaving Error true
 * and Gateway null.
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Net;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Marked Obsolete. It has no AppService name, so it is not found by the AppResource lookups
    /// used elsewhere.
    /// </summary>
    [Obsolete]
    public class PU620ETHAAERemoterImpl : IPU620ETHAAERemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// param is the device's address as text. Null or empty input returns Error true without
        /// logging anything.
        /// </summary>
        public JToken GetGateway(string param)
        {
            log.Debug("获取网关...");

            bool err = true;
            string result = null;

            // Executes once. Breaks serve as early exits into the shared response code.
            do
            {
                if (string.IsNullOrEmpty(param))
                {
                    break;
                }

                // 远程设备IP地址
                IPAddress ipaddress = null;

                try
                {
                    ipaddress = IPAddress.Parse(param);
                }
                catch (Exception err0)
                {
                    log.Error(err0, "远程设备的IP地址不合法: IPAddress: {0}", param);
                    break;
                }

                // 方法
                string requestMethodString = "1.3.6.1.4.1.99619.2.2.2.5";
                ObjectIdentifier requestMethod = new ObjectIdentifier(requestMethodString);

                // 响应变量列表
                IList<Variable> responseVariableList = null;

                try
                {
                    // The request list holds one Variable built inline. SNMPv1 on port 161 with a
                    // 3000 ms timeout, and a timeout or other exception is logged and ends the
                    // call.
                    responseVariableList = Messenger.Get(VersionCode.V1, new IPEndPoint(ipaddress, 161), new OctetString(SNMPSettings.Community), new List<Variable>() { new Variable(requestMethod) }, 3000);
                }
                catch (Exception err1)
                {
                    log.Error(err1, "网关获取失败");
                    break;
                }

                // A null list, an empty list or a null first entry each fail here. Only the first
                // variable in the reply counts.
                if (responseVariableList == null)
                {
                    log.Error("网关获取失败1");
                    break;
                }

                if (responseVariableList.Count < 1)
                {
                    log.Error("网关获取失败2");
                    break;
                }

                Variable item1 = responseVariableList[0];

                if (item1 == null)
                {
                    log.Error("网关获取失败3");
                    break;
                }

                ObjectIdentifier responseMethod = item1.Id;

                if (responseMethod == null)
                {
                    log.Error("无法获取响应的请求方法");
                    break;
                }

                string respMethodString = responseMethod.ToString();

                if (string.IsNullOrEmpty(respMethodString))
                {
                    log.Error("无法获取响应方法的字符串");
                    break;
                }

                // The reply must name exactly the identifier that was requested, compared as
                // strings. A mismatched reply is logged with both values and rejected.
                if (respMethodString != requestMethodString)
                {
                    log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", requestMethodString, respMethodString);
                    break;
                }

                ISnmpData data = item1.Data;

                if (data == null)
                {
                    log.Error("无法获取响应数据");
                    break;
                }

                // GetRaw gives the address's own bytes, without the value's tag and length.
                byte[] byteArr = (data as IP)?.GetRaw();

                // Reached when the value is not an IpAddress, because the as-cast gives null, or
                // when the raw array is null.
                if (byteArr == null)
                {
                    log.Error("无法获取响应数据字节数组");
                    break;
                }

                int length = byteArr.Length;
                System.Text.StringBuilder sb = new System.Text.StringBuilder("ResponseDataByteArray: [");
                if (length > 0)
                {
                    for (int i = 0; i < length; i++)
                    {
                        if (i > 0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(byteArr[i].ToString());
                    }
                }
                sb.Append("]");
                log.Debug(sb.ToString());

                // Only a four-byte value is read as an address.
                if (length != 4)
                {
                    log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}", length);
                    break;
                }

                // Takes the four validated bytes into a fresh 4-byte array for the IPv4
                // constructor.
                byte[] ipaddressBArray = new byte[4];

                ipaddressBArray[0] = byteArr[0];
                ipaddressBArray[1] = byteArr[1];
                ipaddressBArray[2] = byteArr[2];
                ipaddressBArray[3] = byteArr[3];

                IPAddress ipaddresResp = null;

                try
                {
                    ipaddresResp = new IPAddress(ipaddressBArray);
                }
                catch (Exception err2)
                {
                    log.Error(err2, "无法将字节数组转化为网关: GatewayByteArray: [{0}, {1}, {2}, {4}]", ipaddressBArray[0], ipaddressBArray[1], ipaddressBArray[2], ipaddressBArray[3]);
                    break;
                }

                err = false;
                // Dotted-decimal text, for example the bytes 192 168 1 1 become 192.168.1.1.
                result = ipaddresResp.ToString();

            } while (false);

            JToken jToken = new JObject();

            jToken["Error"] = err;
            jToken["Gateway"] = result;

            log.Debug("获取完成");

            return jToken;
        }

    }

}
