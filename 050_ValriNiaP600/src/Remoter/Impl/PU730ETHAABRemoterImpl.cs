/*
 * Reads a remote device's IPv4 address, subnet mask and gateway with one SNMP v2 GET and returns
 * them as a JSON object. GetETH parses the device address and builds a one-variable request with
 * GetRequestVariableList. It sends that request to port 161 using the shared community from
 * SNMPSettings, then hands the reply to UnpackResponseVariableList, which splits a 12-byte octet
 * string into three addresses. The class carries an AppService attribute named PU730ETHAABRemoter,
 * the name the PU730ETHAAF composite asks for through AppResource.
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

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU730ETHAABRemoter", Type = typeof(IPU730ETHAABRemoter))]
	public class PU730ETHAABRemoterImpl : IPU730ETHAABRemoter
	{
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns an object that always holds the keys Error, IPAddress, SubNetMask and Gateway.
        /// param is the device's IP address as text; null or empty skips the request and yields
        /// Error true with all three values null.
        /// </summary>
        public JToken GetETH(string param)
        {
            log.Debug("获取网络端口...");
            // Error starts true and is cleared as soon as the SNMP request returns without an
            // exception. It does not reflect whether the reply could be unpacked, so a reply of
            // the wrong shape gives Error false with null values.
            bool error = true;
            string ipAddress = null;
            string subNetMask = null;
            string gateway = null;
            if (!string.IsNullOrEmpty(param))
            {
                IPAddress ipaddr = null;
                // An unparsable address is logged and jumps to FINISH with Error still true.
                try { ipaddr = IPAddress.Parse(param); }
                catch (Exception e) { log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param); goto FINISH; }
                IList<Variable> variableOut;
                IList<Variable> variableIn = this.GetRequestVariableList();
                variableOut = null;
                // SNMP v2c GET to the standard agent port 161 with a 3000 ms timeout; a timeout or
                // transport error throws, is logged and leaves Error true.
                try { variableOut = Messenger.Get(VersionCode.V2, new IPEndPoint(ipaddr, 161), new OctetString(SNMPSettings.Community), variableIn, 3000); }
                catch (Exception e) { log.Error(e, "网络端口获取失败"); goto FINISH; }
                error = false;
                // Null when the reply is not a 12-byte octet string in its first variable; the
                // three values then stay null.
                JToken jEth = this.UnpackResponseVariableList(variableOut);
                if (jEth == null)
                    goto FINISH;
                ipAddress = jEth.Value<String>("IPAddress");
                subNetMask = jEth.Value<String>("SubNetMask");
                gateway = jEth.Value<String>("Gateway");
            }
            // Every path, including the early jumps, ends here, so the caller always receives the
            // same four-key shape.
            FINISH:
            JToken jRes = new JObject();
            jRes["Error"] = error;
            jRes["IPAddress"] = ipAddress;
            jRes["SubNetMask"] = subNetMask;
            jRes["Gateway"] = gateway;
            log.Debug("获取完成");
            return jRes;
        }

        /// <summary>
        /// Builds the request: one variable with the fixed object identifier and a null value,
        /// since a GET carries no data.
        /// </summary>
        private IList<Variable> GetRequestVariableList()
        {
            IList<Variable> variableIn = new List<Variable>();
            string reqMethod = "1.3.6.1.4.1.99619.4.2.2.9";
            ObjectIdentifier objec = new ObjectIdentifier(reqMethod);
            Variable variable = new Variable(objec, null);
            variableIn.Add(variable);
            return variableIn;
        }

        /// <summary>
        /// Converts the first reply variable into an object with IPAddress, SubNetMask and Gateway
        /// strings, or returns null. Each guard below jumps to FINISH with jEth still null, so the
        /// result is null for a missing or empty list, a null variable or data, a type other than
        /// octet string, or a byte count other than 12. Variables after the first are ignored.
        /// </summary>
        private JToken UnpackResponseVariableList(IList<Variable> param)
        {
            JToken jEth = null;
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
            byte[] data1 = dOctetString.GetRaw();
            if (data1 == null)
                goto FINISH;
            int length = data1.Length;
            if (length != 12)
                goto FINISH;
            byte[] iprData = new byte[4];
            byte[] subnetData = new byte[4];
            byte[] dnsipData = new byte[4];
            iprData[0] = data1[0];
            iprData[1] = data1[1];
            iprData[2] = data1[2];
            iprData[3] = data1[3];
            subnetData[0] = data1[4];
            subnetData[1] = data1[5];
            subnetData[2] = data1[6];
            subnetData[3] = data1[7];
            dnsipData[0] = data1[8];
            dnsipData[1] = data1[9];
            dnsipData[2] = data1[10];
            dnsipData[3] = data1[11];
            IPAddress iPaddress = null;
            try { iPaddress = new IPAddress(iprData); }
            catch (Exception e) { log.Error(e, "无法将字节数组转化为IP地址: IPAddressByteArray: [{0}, {1}, {2}, {4}]", iprData[0], iprData[1], iprData[2], iprData[3]); goto FINISH; }
            IPAddress subNetMask = null;
            try { subNetMask = new IPAddress(subnetData); }
            catch (Exception e) { log.Error(e, "无法将字节数组转化为子网掩码: SubNetMaskByteArray: [{0}, {1}, {2}, {4}]", subnetData[0], subnetData[1], subnetData[2], subnetData[3]); goto FINISH; }
            IPAddress gateWay = null;
            try { gateWay = new IPAddress(dnsipData); }
            catch (Exception e) { log.Error(e, "无法将字节数组转化为网关: GatewayByteArray: [{0}, {1}, {2}, {4}]", dnsipData[0], dnsipData[1], dnsipData[2], dnsipData[3]); goto FINISH; }
            // The JSON result carries dotted-decimal text, not the IPAddress objects.
            string ipAddress = iPaddress.ToString();
            string subNetMask1 = subNetMask.ToString();
            string gateway = gateWay.ToString();
            jEth = new JObject();
            jEth["IPAddress"] = ipAddress;
            jEth["SubNetMask"] = subNetMask1;
            jEth["Gateway"] = gateway;
            FINISH:
            return jEth;
        }
    }
}
