/*
 * Reads a remote device's network settings (address, subnet mask and gateway) in one SNMP get and
 * returns them as a JSON object. GetETH validates the target address and sends the request built
 * by GetRequestVariableList. It passes the reply to UnpackResponseVariableList, which decodes a
 * 12-byte value into three dotted-decimal strings held in an intermediate JObject. GetETH then
 * copies those strings into its own result, which always carries the keys Error, IPAddress,
 * SubNetMask and Gateway.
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
    /// The Name here matches the AppResource string PU620ETHAAFRemoterImpl uses for its ETHBService
    /// field, so renaming one requires renaming the other.
    /// </summary>
    [AppServiceAttribute(Name = "PU620ETHAABRemoter", Type = typeof(IPU620ETHAABRemoter))]
    public class PU620ETHAABRemoterImpl : IPU620ETHAABRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// param is the device's IP address as text. Empty, null or unparsable input returns Error
        /// true with all three address fields null.
        /// </summary>
        public JToken GetETH(string param)
        {
            log.Debug("获取网络端口...");

            bool err = true;
            string ipaddress = null;
            string subnetmask = null;
            string gateway = null;

            // Runs once. Each break skips to building the response, so early exits still return
            // all four keys.
            do
            {
                if(string.IsNullOrEmpty(param))
                {
                    break;
                }

                // 远程设备IP地址
                IPAddress ipaddr = null;

                try
                {
                    ipaddr = IPAddress.Parse(param);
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
                    // SNMPv1 get to port 161 with a 3000 ms timeout. A timeout or any other
                    // exception from the request leaves Error true.
                    responseVariableList = Messenger.Get(VersionCode.V1, new IPEndPoint(ipaddr, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
                }
                catch(Exception err1)
                {
                    log.Error(err1, "网络端口获取失败");
                    break;
                }

                // Error is cleared as soon as the device answers, before the payload is decoded. A
                // reply that UnpackResponseVariableList rejects therefore yields Error false with
                // the three fields null.
                err = false;

                JToken eth = UnpackResponseVariableList(responseVariableList);
                if(eth == null)
                {
                    break;
                }

                // Reads each field by the same key names that UnpackResponseVariableList writes.
                // Renaming a key on only one side would leave that field null.
                ipaddress = eth.Value<string>("IPAddress");
                subnetmask = eth.Value<string>("SubNetMask");
                gateway = eth.Value<string>("Gateway");

            } while (false);

            JToken jToken = new JObject();

            jToken["Error"] = err;
            jToken["IPAddress"] = ipaddress;
            jToken["SubNetMask"] = subnetmask;
            jToken["Gateway"] = gateway;

            log.Debug("获取完成");

            return jToken;
        }
        
        /// <summary>
        /// Builds the one-variable request. The Variable carries only its identifier, because a get
        /// sends no value.
        /// </summary>
        private IList<Variable> GetRequestVariableList()
        {
            List<Variable> request = new List<Variable>();

            // 1.3.6.1.4.1.99619.2.2.2.9： 读取系统网络配置信息： 读取设备网口信息
            string requestMethodString = "1.3.6.1.4.1.99619.2.2.2.9";
            ObjectIdentifier requestMethod = new ObjectIdentifier(requestMethodString);

            Variable read_FPGA_NETPORT = new Variable(requestMethod);

            request.Add(read_FPGA_NETPORT);

            return request;
        }
        
        /// <summary>
        /// Returns a JObject holding the IPAddress, SubNetMask and Gateway strings. It returns null
        /// if the reply is missing, its first variable is not an OctetString, or the value is not
        /// exactly 12 bytes long. Only the first variable is examined.
        /// </summary>
        private JToken UnpackResponseVariableList(IList<Variable> param)
        {
            JToken result = null;

            do
            {
                if(param == null)
                {
                    break;
                }

                if(param.Count < 1)
                {
                    break;
                }

                Variable item1 = param[0];
                
                if(item1 == null)
                {
                    break;
                }

                ISnmpData data = item1.Data;

                if(data == null)
                {
                    break;
                }

                SnmpType typeCode = data.TypeCode;

                if(typeCode != SnmpType.OctetString)
                {
                    break;
                }

                OctetString item2 = data as OctetString;

                if(item2 == null)
                {
                    break;
                }

                // GetRaw yields the string's payload bytes alone, without the tag and length of
                // the encoded value, so the length check below counts only the data.
                byte[] buffer = item2.GetRaw();
                
                if(buffer == null)
                {
                    break;
                }

                int length = buffer.Length;

                // The payload must be exactly three 4-byte IPv4 addresses back to back. Any other
                // length, shorter or longer, gives null.
                if(length != 12)
                {
                    break;
                }

                byte[] ipaddressBArray = new byte[4];
                byte[] ipaddressSubnetMaskBArray = new byte[4];
                byte[] ipaddressGatewayBArray = new byte[4];

                ipaddressBArray[0] = buffer[0];
                ipaddressBArray[1] = buffer[1];
                ipaddressBArray[2] = buffer[2];
                ipaddressBArray[3] = buffer[3];

                ipaddressSubnetMaskBArray[0] = buffer[4];
                ipaddressSubnetMaskBArray[1] = buffer[5];
                ipaddressSubnetMaskBArray[2] = buffer[6];
                ipaddressSubnetMaskBArray[3] = buffer[7];

                ipaddressGatewayBArray[0] = buffer[8];
                ipaddressGatewayBArray[1] = buffer[9];
                ipaddressGatewayBArray[2] = buffer[10];
                ipaddressGatewayBArray[3] = buffer[11];

                // IPAddress
                IPAddress ipaddress = null;

                try
                {
                    // A 4-byte array makes an IPv4 address. Any exception still turns into a null
                    // result for the whole reply, not just this field.
                    ipaddress = new IPAddress(ipaddressBArray);
                }
                catch (Exception err0)
                {
                    log.Error(err0, "无法将字节数组转化为IP地址: IPAddressByteArray: [{0}, {1}, {2}, {4}]", ipaddressBArray[0], ipaddressBArray[1], ipaddressBArray[2], ipaddressBArray[3]);
                    break;
                }

                // SubNetMask
                IPAddress subnetmask = null;

                try
                {
                    subnetmask = new IPAddress(ipaddressSubnetMaskBArray);
                }
                catch (Exception err1)
                {
                    log.Error(err1, "无法将字节数组转化为子网掩码: SubNetMaskByteArray: [{0}, {1}, {2}, {4}]", ipaddressSubnetMaskBArray[0], ipaddressSubnetMaskBArray[1], ipaddressSubnetMaskBArray[2], ipaddressSubnetMaskBArray[3]);
                    break;
                }

                // Gateway
                IPAddress gateway = null;

                try
                {
                    gateway = new IPAddress(ipaddressGatewayBArray);
                }
                catch (Exception err2)
                {
                    log.Error(err2, "无法将字节数组转化为网关: GatewayByteArray: [{0}, {1}, {2}, {4}]", ipaddressGatewayBArray[0], ipaddressGatewayBArray[1], ipaddressGatewayBArray[2], ipaddressGatewayBArray[3]);
                    break;
                }

                string ipAddressString = ipaddress.ToString();
                string subNetMaskString = subnetmask.ToString();
                string gatewayString = gateway.ToString();

                result = new JObject();

                result["IPAddress"] = ipAddressString;
                result["SubNetMask"] = subNetMaskString;
                result["Gateway"] = gatewayString;

            } while (false);

            return result;
        }

    }

}
