/*
 * Reads a remote device's MAC address over SNMP and returns it as a JSON object. GetMACAddress
 * parses the device address and builds a one-variable request with GetRequestVariableList. It
 * sends an SNMPv1 get and hands the reply to UnpackResponseVariableList, which pulls out the text
 * value. Every path, including bad input, ends in the same JObject holding both an Error key and a
 * MACAddress key, so callers can read both fields whatever happened.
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
    /// <summary>
    /// The Name given here is the same string PU620ETHAAFRemoterImpl and PU620ETHAAGRemoterImpl
    /// pass to AppResource for their ETHAService field, so a rename must change both sides.
    /// </summary>
    [AppServiceAttribute(Name = "PU620ETHAAARemoter", Type = typeof(IPU620ETHAAARemoter))]
    public class PU620ETHAAARemoterImpl : IPU620ETHAAARemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// param is the device's IP address as text. Null or empty input, an unparsable address, or
        /// a failed request all return Error true with MACAddress null.
        /// </summary>
        public JToken GetMACAddress(string param)
        {
            log.Debug("获取MAC地址...");

            bool err = true;
            string macAddress = null;

            // The loop body runs once. Each break jumps straight to building the result, so every
            // exit path produces the same response shape.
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

                // 请求变量列表
                IList<Variable> requestVariableList = GetRequestVariableList();

                // 响应变量列表
                IList<Variable> responseVariableList = null;

                try
                {
                    // Sends an SNMPv1 get to the standard agent port 161 with a 3000 ms timeout. A
                    // timeout or any other exception ends the attempt with Error still true.
                    responseVariableList = Messenger.Get(VersionCode.V1, new IPEndPoint(ipaddress, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
                }
                catch (Exception err1)
                {
                    log.Error(err1, "MAC地址获取失败");
                    break;
                }

                err = false;
                // MACAddress can still be null at this point if the reply does not hold a usable
                // string value, since Error is already cleared.
                macAddress = UnpackResponseVariableList(responseVariableList);

            } while (false);

            JToken jToken = new JObject();

            jToken["Error"] = err;
            jToken["MACAddress"] = macAddress;

            log.Debug("获取完成");

            return jToken;
        }

        /// <summary>
        /// Builds the list for the get. The Variable carries only the object identifier, because a
        /// get request asks for a value rather than sending one.
        /// </summary>
        private IList<Variable> GetRequestVariableList()
        {
            List<Variable> request = new List<Variable>();

            // 1.3.6.1.4.1.99619.2.2.2.7： 读取系统网络配置信息： 读取设备网卡MAC地址
            string requestMethodString = "1.3.6.1.4.1.99619.2.2.2.7";
            ObjectIdentifier requestMethod = new ObjectIdentifier(requestMethodString);

            Variable read_MAC = new Variable(requestMethod);

            request.Add(read_MAC);

            return request;
        }

        /// <summary>
        /// Reads only the first variable of the reply and accepts it only if its data is an
        /// OctetString. A null list, an empty list, a null entry, null data or any other data type
        /// all yield null.
        /// </summary>
        private string UnpackResponseVariableList(IList<Variable> param)
        {
            string result = null;

            do
            {
                if (param == null)
                {
                    break;
                }

                if (param.Count < 1)
                {
                    break;
                }

                Variable item1 = param[0];

                if (item1 == null)
                {
                    break;
                }

                ISnmpData data = item1.Data;

                if (data == null)
                {
                    break;
                }

                SnmpType typeCode = data.TypeCode;

                if (typeCode != SnmpType.OctetString)
                {
                    break;
                }

                OctetString item2 = data as OctetString;

                if (item2 == null)
                {
                    break;
                }

                // The raw octets are decoded as UTF-8 text rather than formatted as hex, so the
                // result is exactly the text the device sent.
                result = item2.ToString(Encoding.UTF8);

            } while (false);

            return result;
        }

    }

}
