/*
 * Reads a device's MAC address over SNMP. GetMACAddress parses the IP string and sends one SNMP
 * v2c GET for a single fixed OID to port 161, using SNMPSettings.Community and a 3000 ms timeout.
 * It then decodes the first returned value as UTF-8 text. The result is always a JObject with a
 * boolean Error and a MACAddress that is null when nothing usable came back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mimevan.Tools.App.Local;
using NLog;

using Newtonsoft.Json.Linq;
using Lextm.SharpSnmpLib;
using System.Net;
using Lextm.SharpSnmpLib.Messaging;

using Mimevan.Tools.Bus.Local;

namespace ValriNia.P600.Remoter.Impl {
    [Mimevan.Tools.Bus.Local.AppService(Name = "PU730ETHAAARemoter", Type = typeof(IPU730ETHAAARemoter))]
    public class PU730ETHAAARemoterImpl : IPU730ETHAAARemoter {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Error is true for an empty or unparsable address or a failed request. Once the GET
        /// returns, Error is false even if unpacking yields a null MACAddress.
        /// </summary>
        public JToken GetMACAddress(String param) {
            log.Debug("获取MAC地址...");
            var errorCode = true;
            String aData = null;
            if (String.IsNullOrEmpty(param)) {
                goto FINISH;
            }
            IPAddress anIPAddress = null;
            try {
                // Parse accepts IPv4 or IPv6 text; a malformed string throws, is logged, and
                // leaves Error true.
                anIPAddress = IPAddress.Parse(param);
            } catch (Exception e) {
                log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param);
                goto FINISH;
            }
            var aRequestVariableList = GetRequestVariableList();
            IList<Variable> aResponseVariableList = null;
            try {
                aResponseVariableList = Messenger.Get(VersionCode.V2, new IPEndPoint(anIPAddress, 161), new OctetString(SNMPSettings.Community), aRequestVariableList, 3000);
            } catch (Exception e) {
                log.Error(e, "MAC地址获取失败");
                goto FINISH;
            }
            errorCode = false;
            aData = UnpackResponseVariableList(aResponseVariableList);
        FINISH:
            var aResult = new JObject();
            aResult["Error"] = errorCode;
            aResult["MACAddress"] = aData;
            log.Debug("获取完成");
            return aResult;
        }

        private IList<Variable> GetRequestVariableList() {
            var aRequestVariableList = new List<Variable>();
            var aOIDString = "1.3.6.1.4.1.99619.4.2.2.7";
            var anOID = new ObjectIdentifier(aOIDString);
            var aVariable = new Variable(anOID);
            aRequestVariableList.Add(aVariable);
            return aRequestVariableList;
        }

        /// <summary>
        /// Returns null unless the first response variable holds an OctetString; any further
        /// variables are ignored.
        /// </summary>
        private String UnpackResponseVariableList(IList<Variable> param) {
            String aData = null;
            if (param == null) {
                goto FINISH;
            }
            if (param.Count < 1) {
                goto FINISH;
            }
            var aResponseVariable = param[0];
            if (aResponseVariable == null) {
                goto FINISH;
            }
            var anISnmpData = aResponseVariable.Data;
            if (anISnmpData == null) {
                goto FINISH;
            }
            var aSnmpType = anISnmpData.TypeCode;
            if (aSnmpType != SnmpType.OctetString) {
                goto FINISH;
            }
            var anOctetString = anISnmpData as OctetString;
            if (anOctetString == null) {
                goto FINISH;
            }
            // The octets are decoded as UTF-8 text rather than formatted as hex.
            aData = anOctetString.ToString(System.Text.Encoding.UTF8);
        FINISH:
            return aData;
        }
    }
}
