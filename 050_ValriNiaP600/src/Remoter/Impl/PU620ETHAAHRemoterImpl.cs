/*
 * Reads a network port's name from a remote device over SNMP v2c. GetName parses the device IP and
 * sends the one-OID request from GetRequestVariableList to port 161, using the SNMPSettings
 * community and a 3000 ms timeout. UnpackResponseVariableList turns the first returned octet
 * string into UTF-8 text. Every path ends at the ret label and returns an object with Error and
 * Name, where Name is null whenever a step failed.
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU620ETHAAHRemoter", Type = typeof(IPU620ETHAAHRemoter))]
    public class PU620ETHAAHRemoterImpl : IPU620ETHAAHRemoter
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetName(string param)
        {
            //-----------------------------------------------------
            log.Debug("获取网络端口名称...");
            // Error is cleared only after the SNMP request returns, so empty input, a bad IP or a
            // failed request all report Error = true.
            bool error = true;
            string eth_name = null;
            //-----------------------------------------------------
            if (string.IsNullOrEmpty(param) == true) goto ret;
            //-----------------------------------------------------
            IPAddress device_ip_address = null;
            try
            {
                // Malformed text such as "abc" makes Parse throw; the catch logs it and returns an
                // error result.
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
                // Blocks for up to 3000 ms; a timeout or socket failure throws and is reported as
                // Error = true.
                response_variable_list = Messenger.Get(VersionCode.V2, new IPEndPoint(device_ip_address, 161), new OctetString(SNMPSettings.Community), request_variable_list, 3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "网络端口名称获取失败");
                goto ret;
            }
            //-----------------------------------------------------
            error = false;
            // Error is already false, so a reply that cannot be unpacked gives Error = false with
            // Name null.
            eth_name = UnpackResponseVariableList(response_variable_list);

            ret:
            //-----------------------------------------------------
            JToken jresult = new JObject();
            jresult["Error"] = error;
            // A null name is stored as a JSON null, so the Name key is always present.
            jresult["Name"] = eth_name;
            log.Debug("获取完成");
            return jresult;
        }

        //打包发送数据
        private IList<Variable> GetRequestVariableList()
        {
            List<Variable> variable_list = new List<Variable>();
            //-----------------------------------------------------
            //Request Name
            string obj_id = "1.3.6.1.4.1.99619.2.2.2.1";
            ObjectIdentifier subject = new ObjectIdentifier(obj_id);
            // The variable carries only the OID, as a get request needs; the unpacker reads only
            // the first returned variable.
            Variable variable = new Variable(subject);
            variable_list.Add(variable);

            return variable_list;
        }

        //解包端口名称
        private string UnpackResponseVariableList(IList<Variable> param)
        {
            string result = null;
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
            result = octet.ToString(Encoding.UTF8);
            ret:
            return result;
        }
    }
}
