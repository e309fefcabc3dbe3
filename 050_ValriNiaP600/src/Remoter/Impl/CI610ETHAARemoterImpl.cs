/*
 * Reads a remote device's MAC address over SNMP v2c. GetMACAddress parses the device IP and builds
 * a one-OID request with GetRequestVariableList. It sends the request with Messenger.Get to UDP
 * port 161, using the SNMPSettings community and a 3000 ms timeout. UnpackResponseVariableList
 * then decodes the first octet string in the reply as UTF-8. Every path ends at the ret label and
 * returns one JSON object with Error and MACAddress fields, so callers get an object rather than
 * null or an exception.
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
    [AppService(Name = "CI610ETHAARemoter", Type = typeof(ICI610ETHAARemoter))]
    public class CI610ETHAARemoterImpl : ICI610ETHAARemoter
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetMACAddress(string param)
        {
            //-----------------------------------------------------
            log.Debug("获取MAC地址...");
            // Error starts true and is cleared only once the SNMP request has returned, so every
            // early goto reports Error = true with a null MACAddress.
            bool error = true;
            string mac_address = null;
            //-----------------------------------------------------
            if (string.IsNullOrEmpty(param) == true) goto ret;
            //-----------------------------------------------------
            IPAddress device_ip_address = null;
            try
            {
                // IPAddress.Parse throws on text such as "abc"; the catch logs it and turns it
                // into an error result instead of letting it propagate.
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
                // Blocks for up to 3000 ms. A timeout or socket failure throws and is reported as
                // Error = true. Port 161 is the standard SNMP agent port.
                response_variable_list = Messenger.Get(VersionCode.V2, new IPEndPoint(device_ip_address, 161), new OctetString(SNMPSettings.Community), request_variable_list, 3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "MAC地址获取失败");
                goto ret;
            }
            //-----------------------------------------------------
            error = false;
            // Error is already false here, so a reply that cannot be unpacked gives Error = false
            // with MACAddress null; callers should check both fields.
            mac_address = UnpackResponseVariableList(response_variable_list);

            ret:
            //-----------------------------------------------------
            JToken jresult = new JObject();
            // Assigning a null string to a JObject key stores a JSON null, so the MACAddress key
            // is present on every path.
            jresult["Error"] = error;
            jresult["MACAddress"] = mac_address;
            log.Debug("获取完成");
            return jresult;
        }

        //打包发送数据
        private IList<Variable> GetRequestVariableList()
        {
            IList<Variable> variable_list = new List<Variable>();
            //-----------------------------------------------------
            //Request MAC Address
            string obj_id = "1.3.6.1.4.1.99619.3.2.1.6";
            // The variable carries only the OID and no value, which is all a get request needs;
            // the unpacker reads just the first returned variable.
            ObjectIdentifier subject = new ObjectIdentifier(obj_id);
            Variable variable = new Variable(subject);
            variable_list.Add(variable);

            return variable_list;
        }

        //解包MAC地址
        private string UnpackResponseVariableList(IList<Variable> param)
        {
            string Result = null;
            //-----------------------------------------------------
            if (param == null) goto ret;
            // A null list, an empty list, a null variable, a null value or a value that is not an
            // octet string all return null instead of throwing.
            if (param.Count < 1) goto ret;
            //-----------------------------------------------------
            Variable variable = param[0];
            if (variable == null) goto ret;
            ISnmpData data = variable.Data;
            if (data == null) goto ret;
            if (data.TypeCode != SnmpType.OctetString) goto ret;
            //-----------------------------------------------------
            OctetString octet = (data as OctetString);
            if (octet == null) goto ret;//忽略
            //-----------------------------------------------------
            Result = octet.ToString(Encoding.UTF8);
            ret:
            return Result;
        }
    }
}
