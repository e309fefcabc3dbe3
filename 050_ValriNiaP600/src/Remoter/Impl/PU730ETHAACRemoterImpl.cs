/*
 * Reads only a remote device's IPv4 address with an SNMP v2 GET of a single object identifier and
 * returns it as JSON with Error and IPAddress keys. GetIPAddress walks the reply through nested
 * checks. It needs a non-empty list, a first variable whose identifier equals the requested one,
 * data of the SNMP IP address type, and exactly four raw bytes. Each failed check is logged and
 * leaves Error true. The class is marked obsolete; the PU730ETHAAG composite calls it for the
 * address.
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
    [Obsolete]
    public class PU730ETHAACRemoterImpl : IPU730ETHAACRemoter
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// param is the device's IP address as text; null or empty returns Error true and a null
        /// IPAddress without any network traffic.
        /// </summary>
        public JToken GetIPAddress(string param)
        {
            log.Debug("获取IP地址...");
            bool error = true;
            string ipAddress = null;
            if (!string.IsNullOrEmpty(param))
            {
                IPAddress ipaddr = null;
                // An unparsable address is logged and jumps straight to FINISH.
                try { ipaddr = IPAddress.Parse(param); }
                catch (Exception e) { log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param); goto FINISH; }
                string reqMethod = "1.3.6.1.4.1.99619.4.2.2.3";
                ObjectIdentifier objec = new ObjectIdentifier(reqMethod);
                // The identifier goes out with a null value; the agent supplies the value in its
                // reply.
                IList<Variable> variableIn = new List<Variable>() { new Variable(objec, null) };
                IList<Variable> variableOut = null;
                // SNMP v2c to port 161 with the shared community and a 3000 ms timeout; any
                // exception from the exchange is logged and ends the call with Error true.
                try { variableOut = Messenger.Get(VersionCode.V2, new IPEndPoint(ipaddr, 161), new OctetString(SNMPSettings.Community), variableIn, 3000); }
                catch (Exception e) { log.Error(e, "IP地址获取失败"); goto FINISH; }
                // The three numbered log messages tell apart a null reply list, an empty list and
                // a null first variable.
                if (variableOut == null)
                    log.Error("IP地址获取失败1");
                else if (variableOut.Count < 1)
                    log.Error("IP地址获取失败2");
                else
                {
                    Variable dVariable = variableOut[0];
                    if (dVariable == null)
                        log.Error("IP地址获取失败3");
                    else
                    {
                        // Only the first reply variable is examined, and its identifier must match
                        // the request exactly as dotted text, so a reply for any other object is
                        // logged and rejected.
                        ObjectIdentifier respMethod = dVariable.Id;
                        if (respMethod == null)
                            log.Error("无法获取响应的请求方法");
                        else
                        {
                            string method = respMethod.ToString();
                            if (string.IsNullOrEmpty(method))
                                log.Error("无法获取响应方法的字符串");
                            else if (method != reqMethod)
                                log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", reqMethod, method);
                            else
                            {
                                // Error stays set until an address has been read from the data.
                                ISnmpData data = dVariable.Data;
                                if (data == null)
                                    log.Error("无法获取响应数据");
                                else
                                {
                                    // An IP address value yields its four content bytes; any
                                    // other type yields none.
                                    byte[] data1 = data is IP ? ((IP)data).GetRaw() : null;
                                    if (data1 == null)
                                        log.Error("无法获取响应数据字节数组");
                                    else
                                    {
                                        int length = data1.Length;
                                        // Logs every reply byte at debug level, comma-separated,
                                        // e.g. "ResponseDataByteArray: [10, 0, 0, 5]".
                                        StringBuilder sb = new StringBuilder("ResponseDataByteArray: [");
                                        // With zero bytes the loop is skipped, and the debug line
                                        // reads "ResponseDataByteArray: []".
                                        if (length > 0)
                                        {
                                            for (int index = 0; index < length; index++)
                                            {
                                                if (index > 0)
                                                {
                                                    sb.Append(", ");
                                                }
                                                sb.Append(data1[index].ToString());
                                            }
                                        }
                                        sb.Append("]");
                                        log.Debug(sb.ToString());
                                        // Exactly four bytes are required; any other length is
                                        // logged and leaves Error true.
                                        if (length != 4)
                                            log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}", length);
                                        else
                                        {
                                            byte[] data2 = new byte[4];
                                            data2[0] = data1[0];
                                            data2[1] = data1[1];
                                            data2[2] = data1[2];
                                            data2[3] = data1[3];
                                            IPAddress iPAddress = null;
                                            try { iPAddress = new IPAddress(data2); }
                                            catch (Exception e) { log.Error(e, "无法将字节数组转化为IP地址: IPAddressByteArray: [{0}, {1}, {2}, {4}]", data2[0], data2[1], data2[2], data2[3]); goto FINISH; }
                                            // Error is cleared only here, after a successful
                                            // conversion, so every earlier failure reports Error
                                            // true.
                                            error = false;
                                            ipAddress = iPAddress.ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // All paths meet here; IPAddress is non-null only when Error is false.
            FINISH:
            JToken jRes = new JObject();
            jRes["Error"] = error;
            jRes["IPAddress"] = ipAddress;
            log.Debug("获取完成");
            return jRes;
        }
    }
}
