/*
 * Reads the name of a remote device's network port with one SNMP v2 GET and returns it as JSON
 * with Error and Name keys. GetName parses the device address and sends the single-variable
 * request from GetRequestVariableList to port 161 with the shared community.
 * UnpackResponseVariableList then decodes the reply. The class carries an AppService attribute
 * named PU730ETHAAHRemoter, the name both composites request.
 */
using Mimevan.Tools.App.Local;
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
    [AppService(Name = "PU730ETHAAHRemoter", Type = typeof(IPU730ETHAAHRemoter))]
    public class PU730ETHAAHRemoterImpl : IPU730ETHAAHRemoter
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A null or empty param, or one that does not parse as an IP address, returns Error true
        /// without sending anything.
        /// </summary>
        public JToken GetName(string param)
        {
            log.Debug("获取网络端口名称...");
            bool error = true;
            string name = null;
            if (!string.IsNullOrEmpty(param))
            {
                IPAddress ipaddr = null;
                try { ipaddr = IPAddress.Parse(param); }
                catch (Exception e) { log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param); goto FINISH; }
                IList<Variable> variableIn = this.GetRequestVariableList();
                IList<Variable> variableOut = null;
                try { variableOut = Messenger.Get(VersionCode.V2, new IPEndPoint(ipaddr, 161), new OctetString(SNMPSettings.Community), variableIn, 3000); }
                catch (Exception e) { log.Error(e, "网络端口名称获取失败"); goto FINISH; }
                // Error reports only that the exchange completed; a reply that cannot be decoded
                // still gives Error false with a null Name.
                error = false;
                name = this.UnpackResponseVariableList(variableOut);
            }
            FINISH:
            JToken jRes = new JObject();
            jRes["Error"] = error;
            jRes["Name"] = name;
            log.Debug("获取完成");
            return jRes;
        }

        private IList<Variable> GetRequestVariableList()
        {
            IList<Variable> variableIn = new List<Variable>();
            string reqMethod = "1.3.6.1.4.1.99619.4.2.2.1";
            ObjectIdentifier objec = new ObjectIdentifier(reqMethod);
            Variable variable = new Variable(objec, null);
            variableIn.Add(variable);
            return variableIn;
        }

        /// <summary>
        /// Returns the first variable's value as text only when it is an octet string. A null or
        /// empty list, a null variable or data, or any other type returns null, and later variables
        /// are ignored.
        /// </summary>
        private string UnpackResponseVariableList(IList<Variable> param)
        {
            string name = null;
            if (param == null)
                goto FINISH;
            if (param.Count < 1)
                goto FINISH;
            Variable variable = param[0];
            if (variable == null)
                goto FINISH;
            ISnmpData data = variable.Data;
            if (data == null)
                goto FINISH;
            SnmpType dType = data.TypeCode;
            if (dType != SnmpType.OctetString)
                goto FINISH;
            OctetString dOctetString = data as OctetString;
            if (dOctetString == null)
                goto FINISH;
            // The raw bytes are decoded as UTF-8; for example the bytes 65 and 66 become "AB".
            name = dOctetString.ToString(Encoding.UTF8);
            FINISH:
            return name;
        }
    }
}
