/*
 * Reads a MAC address string from a remote device with a single SNMP v2 GET and returns it in a
 * JSON object with an Error flag. GetMACAddress validates the target address, builds the
 * one-variable request through GetRequestVariableList, sends it, and hands the reply to
 * UnpackResponseVariableList, which yields the string or null. Every exit goes through one label
 * that builds the result object, so callers always receive a non-null JObject with Error and
 * MACAddress keys.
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
    /// 获取远程MAC地址
    /// </summary>
    [AppService(Name = "PU620ETHBAARemoter", Type = typeof(IPU620ETHBAARemoter))]
    public class PU620ETHBAARemoterImpl : IPU620ETHBAARemoter
    {
        // Tag Method : MACAddress
        // OID: 1.3.6.1.4.1.99619.2.2.3.7
        // Type : OctetString (16 Bit)
        // Description : MAC地址

        // auto generate 20240415 14:05 =========================================
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取MAC地址
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetMACAddress(string param)
        {
            log.Debug("获取MAC地址...");
            bool getError = true;
            // must string
            string macAddress = null;

            ////////////////////////////////////////////////
            // 检查IP地址
            ////////////////////////////////////////////////
            if (string.IsNullOrEmpty(param))
            {
                // A null or empty address skips both parsing and the request, so the result is
                // Error true with a null MACAddress.
                goto L;
            }
            IPAddress ipAddress = null;

            try
            {
                // IPAddress.Parse throws on text such as "abc". The catch logs the bad input and
                // takes the error exit.
                ipAddress = IPAddress.Parse(param);
            }
            catch (Exception e)
            {
                log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param);
                goto L;
            }

            ////////////////////////////////////////////////
            // 请求远程设备
            ////////////////////////////////////////////////

            IList<Variable> requestVariableList = GetRequestVariableList();
            IList<Variable> responseVariableList = null;
            try
            {

                // Queries UDP port 161 with the community string from SNMPSettings.Community and a
                // 3000 ms timeout. A timeout or transport failure throws and is caught below.
                responseVariableList = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddress, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
            }
            catch (Exception e)
            {
                log.Error(e, "MAC地址获取失败");
                goto L;
            }
            getError = false;
            // Turns the reply into text. UnpackResponseVariableList returns null when the first
            // variable of the reply is missing or is not an OctetString.
            macAddress = UnpackResponseVariableList(responseVariableList);

        //////////////////////////////////////////////////////
        // 响应数据解构
        //////////////////////////////////////////////////////
        L:
            JToken param1 = new JObject();
            param1["Error"] = getError;
            param1["MACAddress"] = macAddress;

            log.Debug("获取完成");
            return param1;
        }

        /// <summary>
        /// 获取请求参数
        /// </summary>
        /// <returns></returns>
        private IList<Variable> GetRequestVariableList()
        {
            // Builds a one-element list holding only the OID. A Variable created from an OID alone
            // carries an SNMP Null value, which is what a GET request sends.
            IList<Variable> requestVariableList = new List<Variable>();
            string method = "1.3.6.1.4.1.99619.2.2.3.7";
            ObjectIdentifier objectIdentifier = new ObjectIdentifier(method);
            Variable variable = new Variable(objectIdentifier);
            requestVariableList.Add(variable);
            return requestVariableList;
        }

        /// <summary>
        /// 解构响应参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private string UnpackResponseVariableList(IList<Variable> param)
        {
            // Returns null for every malformed reply: a null or empty list, a null first variable,
            // missing data, or data that is not an OctetString.
            string macAdress = null;
            if (param == null)
            {
                goto L;
            }

            int responseVariableListCount = param.Count;
            if (responseVariableListCount < 1)
            {
                goto L;
            }

            Variable responseVariable = param[0];
            if (responseVariable == null)
            {
                goto L;
            }

            ISnmpData data = responseVariable.Data;
            if (data == null)
            {
                goto L;
            }
            SnmpType responseDataType = data.TypeCode;

            if (responseDataType != SnmpType.OctetString)
            {
                goto L;
            }
            OctetString responseOctetDataString = data as OctetString;
            if (responseOctetDataString == null)
            {
                goto L;
            }
            // Decodes the raw octets as UTF-8 text; for example, bytes 0x41 0x42 become "AB".
            // Binary bytes are not converted into hex notation here.
            macAdress = responseOctetDataString.ToString(System.Text.Encoding.UTF8);

        L:
            return macAdress;
        }

        // auto generate 20240415 14:05 =========================================
    }
}
