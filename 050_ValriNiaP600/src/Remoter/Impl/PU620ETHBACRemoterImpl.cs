/*
 * Reads a remote device's IP address as an SNMP IpAddress value with one v2 GET and returns it as
 * a dotted string in a JObject with an Error flag. All the work is in GetIPAddress, which first
 * checks the target address and sends the request. It then checks the reply step by step: the list
 * is present and non-empty, the first variable is present, its OID equals the requested one, its
 * data is of IP type, and its length is 4. Each failure logs a distinct message, and every exit
 * goes through one label that builds the result with Error and IPAddress keys.
 */
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// 获取远程IP地址
    /// </summary>
    [Obsolete]
    public class PU620ETHBACRemoterImpl : IPU620ETHBACRemoter
    {
        // Tag Method : IPAddress
        // OID: 1.3.6.1.4.1.99619.2.2.3.3
        // Type : IpAddress
        // Description : IP地址   byte[] (4)

        // auto generate 20240415 14:05 =========================================
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();


        /// <summary>
        /// 获取IP地址
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetIPAddress(string param)
        {
            log.Debug("获取IP地址...");
            // Error is cleared only once the address has been read.
            bool getError = true;
            // must string
            string iPAddress = null;

            ////////////////////////////////////////////////
            // 检查IP地址
            ////////////////////////////////////////////////
            if (string.IsNullOrEmpty(param))
            {
                // Null or empty input returns Error true and IPAddress null without contacting any
                // device.
                goto L;
            }
            IPAddress ipAddress = null;

            try
            {
                // Parses the target address. Text such as "abc" throws and takes the error exit
                // after being logged.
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
            string method = "1.3.6.1.4.1.99619.2.2.3.3";
            // The same method string is reused below to confirm that the reply answers this OID,
            // so it must stay in the dotted form that ObjectIdentifier.ToString produces.
            ObjectIdentifier objectIdentifier = new ObjectIdentifier(method);

            IList<Variable> requestVariableList = new List<Variable>()
            {
                new Variable(objectIdentifier)
            };
            IList<Variable> responseVariableList = null;
            try
            {

                // Uses UDP port 161, the configured community and a 3000 ms timeout. A timeout or
                // any other exception is caught and logged.
                responseVariableList = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddress, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
            }
            catch (Exception e)
            {
                log.Error(e, "IP地址获取失败");
                goto L;
            }

            //////////////////////////////////////////////////////
            // 响应数据解构
            //////////////////////////////////////////////////////
            // responseVariableList
            if (responseVariableList == null)
            {
                // The numbered messages 1 to 3 distinguish a null list, an empty list and a null
                // first variable in the log.
                log.Error("IP地址获取失败1");
                goto L;
            }

            int responseVariableListCount = responseVariableList.Count;
            if (responseVariableListCount < 1)
            {
                log.Error("IP地址获取失败2");
                goto L;
            }

            Variable responseVariable = responseVariableList[0];
            if (responseVariable == null)
            {
                log.Error("IP地址获取失败3");
                goto L;
            }

            ObjectIdentifier responseMethod = responseVariable.Id;
            if (responseMethod == null)
            {
                log.Error("无法获取响应的请求方法");
                goto L;
            }

            string responseMethodString = responseMethod.ToString();
            if (string.IsNullOrEmpty(responseMethodString))
            {
                log.Error("无法获取响应方法的字符串");
                goto L;
            }

            // This is an ordinal string comparison. A reply for another OID, such as one ending in
            // .3.4 instead of .3.3, is rejected so that a different value's bytes are not read as
            // this address.
            if (responseMethodString.Equals(method) == false)
            {
                log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", method, responseMethodString);
                goto L;
            }

            ISnmpData data = responseVariable.Data;
            if (data == null)
            {
                log.Error("无法获取响应数据");
                goto L;
            }

            // GetRaw gives the address's own bytes, and their length is checked against 4 below.
            byte[] responseData = (data as IP)?.GetRaw();
            // The as-cast yields null when the data is any type other than IP, such as an
            // OctetString, and ?. then skips GetRaw. Both cases therefore end in this check.
            if (responseData == null)
            {
                log.Error("无法获取响应数据字节数组");
                goto L;
            }

            int responseDataByteArrayLength = responseData.Length;

            // 打印调试
            StringBuilder responseDataByteArrayStringBuilder = new StringBuilder("ResponseDataByteArray: [");
            // An empty array logs as "ResponseDataByteArray: []". Commas go before every byte
            // after the first, for example "[192, 168, 1, 10]".
            if (responseDataByteArrayLength > 0)
            {
                for (int i = 0; i < responseDataByteArrayLength; i++)
                {
                    if (i > 0)
                    {
                        responseDataByteArrayStringBuilder.Append(", ");
                    }
                    responseDataByteArrayStringBuilder.Append(responseData[i].ToString());
                }
            }
            responseDataByteArrayStringBuilder.Append("]");
            // The bytes are logged before the length check so that a rejected reply can still be
            // inspected.
            log.Debug(responseDataByteArrayStringBuilder.ToString());
            // 打印调试

            if (responseDataByteArrayLength != 4)
            {
                log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}", responseDataByteArrayLength);
                goto L;
            }

            byte[] ipAddressByteArray = new byte[4];
            ipAddressByteArray[0] = responseData[0];
            ipAddressByteArray[1] = responseData[1];
            ipAddressByteArray[2] = responseData[2];
            ipAddressByteArray[3] = responseData[3];

            IPAddress ipAddress1 = null;
            try
            {
                ipAddress1 = new IPAddress(ipAddressByteArray);
            }
            catch (Exception e)
            {
                log.Error(e, "无法将字节数组转化为IP地址: IPAddressByteArray: [{0}, {1}, {2}, {4}]", ipAddressByteArray[0], ipAddressByteArray[1], ipAddressByteArray[2], ipAddressByteArray[3]);
                goto L;
            }

            getError = false;
            iPAddress = ipAddress1.ToString();
        ///////////////////////////////////////////////////////

        L:
            JToken param1 = new JObject();

            // Both keys are always written, so on failure callers receive Error true with
            // IPAddress null.
            param1["Error"] = getError;
            param1["IPAddress"] = iPAddress;
            log.Debug("获取完成");
            return param1;
        }
    }
}
