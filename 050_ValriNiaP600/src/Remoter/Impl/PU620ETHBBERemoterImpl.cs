/*
 * Sets a remote device's default gateway over SNMP and reports whether the device confirmed the
 * change. UpdateGateway reads the target device address from IPAddress and the gateway from
 * ETH.Gateway in the JSON parameter. It encodes the gateway as a four-byte IP value and sends an
 * SNMPv2 Set to UDP port 161 with the community string from SNMPSettings. The reply counts as
 * success only when its first variable carries the same OID and echoes the same four bytes. Every
 * check sits in a do/while(false) block, so any failure breaks out and the method returns false.
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace ValriNia.P600.Remoter.Impl
{
    [Obsolete]
    public class PU620ETHBBERemoterImpl : IPU620ETHBBERemoter
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        public bool UpdateGateway(JToken param)
        {
            log.Debug("修改网关...");

            bool result = false;

            // Runs exactly once; each break jumps past the loop with result still false, and the
            // closing debug message is still logged.
            do
            {
                if (param == null)
                {
                    break;
                }

                string ipAddr = param.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddr))
                {
                    break;
                }

                // IPAddress.Parse throws on malformed text; the catch turns that into a logged
                // failure instead of letting it escape.
                IPAddress address = null;
                try
                {
                    address = IPAddress.Parse(ipAddr);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", ipAddr);
                    break;
                }

                string gateway = "0.0.0.0";

                JToken eth = param["ETH"];
                if (eth != null)
                {
                    gateway = eth.Value<string>("Gateway");
                }

                if (string.IsNullOrEmpty(gateway))
                {
                    gateway = "0.0.0.0";
                }

                IPAddress address2 = null;

                try
                {
                    address2 = IPAddress.Parse(gateway);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "网关不合法: Gateway: {0}", gateway);
                    break;
                }

                var address2Bytes = address2.GetAddressBytes();
                if (address2Bytes == null)
                {
                    break;
                }

                // Only IPv4 gets past this check: an IPv6 gateway parses successfully but yields
                // 16 bytes, so the method ends here.
                if (address2Bytes.Length != 4)
                {
                    break;
                }

                var requestData = new byte[4];
                requestData[0] = address2Bytes[0];
                requestData[1] = address2Bytes[1];
                requestData[2] = address2Bytes[2];
                requestData[3] = address2Bytes[3];

                ISnmpData data = new IP(requestData);
                if (data == null)
                {
                    break;
                }

                // The same constant is sent as the request OID and checked against the reply's OID
                // further down.
                const string requestMethod = "1.3.6.1.4.1.99619.2.2.3.5";
                ObjectIdentifier key = new ObjectIdentifier(requestMethod);

                IList<Variable> responseResult = null;

                try
                {
                    // Single-variable SNMPv2 Set sent to the device itself on port 161, with a
                    // 1000 ms timeout; any exception from the exchange is logged and ends the
                    // method.
                    responseResult = Messenger.Set(VersionCode.V2, new IPEndPoint(address, 161), new OctetString(SNMPSettings.Community), new List<Variable>() { new Variable(key, data) }, 1000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "网关设置失败");
                    break;
                }

                if (responseResult == null)
                {
                    log.Error("网关设置失败1");
                    break;
                }

                int num = responseResult.Count;
                if (num < 1)
                {
                    log.Error("网关设置失败2");
                    break;
                }

                var variable = responseResult[0];
                if (variable == null)
                {
                    log.Error("网关设置失败3");
                    break;
                }

                var responseMethodId = variable.Id;
                if (responseMethodId == null)
                {
                    log.Error("无法获取响应的请求方法");
                    break;
                }

                var responseMethod = responseMethodId.ToString();
                if (string.IsNullOrEmpty(responseMethod))
                {
                    log.Error("无法获取响应方法的字符串");
                    break;
                }

                // Rejects a reply that refers to a different object than the one just written.
                if (responseMethod != requestMethod)
                {
                    log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", requestMethod, responseMethod);
                    break;
                }

                var responseData = variable.Data;
                if (responseData == null)
                {
                    log.Error("无法获取响应数据");
                    break;
                }

                // Reply data that is not an IP value turns into null here and is treated as a
                // failure.
                var responseDataByteArray = (responseData as IP)?.GetRaw();
                if (responseDataByteArray == null)
                {
                    log.Error("无法获取响应数据字节数组");
                    break;
                }

                int responseDataByteArrayLength = responseDataByteArray.Length;
                // Builds a debug line such as "ResponseDataByteArray: [192, 168, 1, 1]"; an empty
                // array produces "ResponseDataByteArray: []".
                StringBuilder sb = new StringBuilder();
                sb.Append("ResponseDataByteArray: [");
                if (responseDataByteArrayLength > 0)
                {
                    for (int i = 0; i < responseDataByteArrayLength; ++i)
                    {
                        if (i > 0)
                        {
                            sb.Append(", ");
                        }

                        sb.Append(responseDataByteArray[i].ToString());
                    }
                }

                sb.Append("]");

                log.Debug(sb.ToString());

                if (responseDataByteArrayLength != 4)
                {
                    log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}", responseDataByteArrayLength);
                    break;
                }

                // Compares the echoed value byte by byte; any mismatch means the device did not
                // report the requested gateway.
                bool same = true;
                for (int i = 0; i < 4; ++i)
                {
                    var b1 = requestData[i];
                    var b2 = responseDataByteArray[i];

                    if (b1 != b2)
                    {
                        same = false;
                        break;
                    }
                }

                if (!same)
                {
                    log.Error("网关修改失败");
                    break;
                }

                // Reached only after every check above has passed.
                result = true;
            }
            while (false);

            log.Debug("修改完成");

            return result;
        }
    }
}
