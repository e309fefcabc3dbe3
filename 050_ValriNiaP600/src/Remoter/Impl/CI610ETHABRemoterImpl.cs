/*
 * Reads a remote device's IPv4 address, subnet mask and gateway over SNMP v2c. GetETH parses the
 * device IP and sends the one-OID request from GetRequestVariableList to port 161, using the
 * SNMPSettings community and a 3000 ms timeout. It passes the reply to UnpackResponseVariableList.
 * That method expects a single 12-byte octet string, splits it into three 4-byte groups and
 * returns each as dotted IPv4 text in a small JObject. GetETH copies those strings into its own
 * result along with an Error flag, so every path, failures included, returns an object with all
 * four keys.
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Net;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "CI610ETHABRemoter", Type = typeof(ICI610ETHABRemoter))]
    public class CI610ETHABRemoterImpl : ICI610ETHABRemoter
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetETH(string param)
        {
            //-----------------------------------------------------
            log.Debug("获取网络端口...");
            // Error stays true for empty or unparsable input and for SNMP failures; the three
            // address fields stay null on those paths.
            bool error = true;
            string ipv4_address = null;
            string submask = null;
            string gateway = null;
            //-----------------------------------------------------
            if (string.IsNullOrEmpty(param) == true) goto ret;
            //-----------------------------------------------------
            IPAddress device_ip_address = null;
            try
            {
                device_ip_address = IPAddress.Parse(param);
            }
            catch (Exception ex)
            {
                log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", param);
                goto ret;
            }
            //-----------------------------------------------------
            IList<Variable> request_variable_list = GetRequestVariableList();
            //-----------------------------------------------------
            IList<Variable> response_variable_list = null;
            try
            {
                // Blocks for up to 3000 ms; a timeout or socket failure throws and ends up as
                // Error = true.
                response_variable_list = Messenger.Get(VersionCode.V2, new IPEndPoint(device_ip_address, 161), new OctetString(SNMPSettings.Community), request_variable_list, 3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "网络端口获取失败");
                goto ret;
            }
            //-----------------------------------------------------
            error = false;
            // Error is cleared before unpacking, so a reply of the wrong type or length gives
            // Error = false with null address fields.
            JToken jnetwork = UnpackResponseVariableList(response_variable_list);
            if (jnetwork == null) goto ret;
            //-----------------------------------------------------
            ipv4_address = jnetwork.Value<string>("IPAddress");
            submask = jnetwork.Value<string>("SubNetMask");
            gateway = jnetwork.Value<string>("Gateway");

            ret:
            //-----------------------------------------------------
            JToken jresult = new JObject();
            jresult["Error"] = error;
            jresult["IPAddress"] = ipv4_address;
            jresult["SubNetMask"] = submask;
            jresult["Gateway"] = gateway;
            log.Debug("获取完成");
            return jresult;
        }

        //打包发送数据
        private IList<Variable> GetRequestVariableList()
        {
            List<Variable> variable_list = new List<Variable>();
            //-----------------------------------------------------
            //Request Network
            string obj_id = "1.3.6.1.4.1.99619.3.2.1.8";
            // Only this one OID is requested, and the unpacker reads only param[0].
            ObjectIdentifier subject = new ObjectIdentifier(obj_id);
            Variable variable = new Variable(subject);
            variable_list.Add(variable);

            return variable_list;
        }

        //解包网络连接
        private JToken UnpackResponseVariableList(IList<Variable> param)
        {
            JToken jresult = null;
            //-----------------------------------------------------
            if (param == null) goto ret;
            // A null list, an empty list, a null variable, a null value or a value that is not an
            // octet string all return null.
            if (param.Count < 1) goto ret;
            //-----------------------------------------------------
            Variable variable = param[0];
            if (variable == null) goto ret;
            ISnmpData data = variable.Data;
            if (data == null) goto ret;
            if (data.TypeCode != SnmpType.OctetString) goto ret;
            //-----------------------------------------------------
            OctetString octet = (data as OctetString);
            if (octet == null) goto ret;
            //-----------------------------------------------------
            byte[] bytes = octet.GetRaw();
            if (bytes == null) goto ret;
            // Only exactly 12 bytes are accepted: bytes 0-3 are the address, 4-7 the mask and 8-11
            // the gateway, each in network order as IPAddress expects. Any other length returns
            // null.
            int length = bytes.Length;
            //-----------------------------------------------------
            if (length != 12) goto ret;//忽略
            //-----------------------------------------------------
            byte[] ip = new byte[4];
            byte[] sm = new byte[4];
            byte[] gw = new byte[4];
            // Example: the raw bytes C0 A8 01 0A FF FF FF 00 C0 A8 01 01 give ip {192,168,1,10},
            // sm {255,255,255,0} and gw {192,168,1,1}.
            ip[0] = bytes[0];
            ip[1] = bytes[1];
            ip[2] = bytes[2];
            ip[3] = bytes[3];
            sm[0] = bytes[4];
            sm[1] = bytes[5];
            sm[2] = bytes[6];
            sm[3] = bytes[7];
            gw[0] = bytes[8];
            gw[1] = bytes[9];
            gw[2] = bytes[10];
            gw[3] = bytes[11];
            //-----
            IPAddress ipaddress = null;
            try
            {
                // A 4-byte array builds an IPv4 address; if construction throws, the whole result
                // is dropped and null is returned.
                ipaddress = new IPAddress(ip);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法将字节数组转化为IP地址: IPAddressByteArray: [{0}, {1}, {2}, {4}]", ip[0], ip[1], ip[2], ip[3]);
                goto ret;
            }
            IPAddress subnetmask = null;
            try
            {
                subnetmask = new IPAddress(sm);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法将字节数组转化为子网掩码: SubNetMaskByteArray: [{0}, {1}, {2}, {4}]", sm[0], sm[1], sm[2], sm[3]);
                goto ret;
            }
            IPAddress gateway = null;
            try
            {
                gateway = new IPAddress(gw);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法将字节数组转化为网关: GatewayByteArray: [{0}, {1}, {2}, {4}]", gw[0], gw[1], gw[2], gw[3]);
                goto ret;
            }
            string ipv4_addr = ipaddress.ToString();
            string sm_addr = subnetmask.ToString();
            string gw_addr = gateway.ToString();
            //-----
            jresult = new JObject();
            jresult["IPAddress"] = ipv4_addr;
            jresult["SubNetMask"] = sm_addr;
            jresult["Gateway"] = gw_addr;
            //-----------------------------------------------------
            ret:
            return jresult;
        }
    }
}
