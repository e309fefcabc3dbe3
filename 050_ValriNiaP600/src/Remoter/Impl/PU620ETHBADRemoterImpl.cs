/*
 * Fetches a remote device's subnet mask as an SNMP IpAddress value through one v2 GET and returns
 * it in dotted form inside a JObject with an Error flag. GetSubNetMask runs a chain of checks on
 * the reply: the list is non-null and non-empty, the first variable is present, its OID matches
 * the request, its data casts to IP, and it holds exactly four bytes. Each failed check logs its
 * own message and jumps to the shared exit, which always returns a JObject with Error and
 * SubNetMask keys, with SubNetMask null on any failure.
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
    /// 获取远程子网掩码
    /// </summary>
    [Obsolete]
    public class PU620ETHBADRemoterImpl : IPU620ETHBADRemoter
    {
        // Tag Method : SubNetMask
        // OID: 1.3.6.1.4.1.99619.2.2.3.4
        // Type : IpAddress
        // Description : 子网掩码   byte[] (4)

        // auto generate 20240415 14:05 =========================================
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();


        /// <summary>
        /// 获取子网掩码
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetSubNetMask(string param)
        {
            log.Debug("获取子网掩码...");
            // Error is cleared only once the subnet mask has been read.
            bool getError = true;
            // must string
            string subNetMask = null;

            ////////////////////////////////////////////////
            // 检查IP地址
            ////////////////////////////////////////////////
            if (string.IsNullOrEmpty(param))
            {
                // Without a target address no request is made, and the result is Error true with
                // SubNetMask null.
                goto L;
            }
            IPAddress ipAddress = null;

            try
            {
                // Accepts IPv4 or IPv6 literals. Anything else, such as "host", throws and is
                // logged before the error exit.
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
            string method = "1.3.6.1.4.1.99619.2.2.3.4";
            // The method string is kept because it is compared again against the reply's OID text,
            // which ObjectIdentifier.ToString gives in the same dotted form.
            ObjectIdentifier objectIdentifier = new ObjectIdentifier(method);

            IList<Variable> requestVariableList = new List<Variable>()
            {
                new Variable(objectIdentifier)
            };
            IList<Variable> responseVariableList = null;
            try
            {

                // Sends the GET to port 161 with the configured community and waits up to 3000 ms.
                // Exceptions, timeouts included, go to the catch.
                responseVariableList = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddress, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
            }
            catch (Exception e)
            {
                log.Error(e, "子网掩码获取失败");
                goto L;
            }

            //////////////////////////////////////////////////////
            // 响应数据解构
            //////////////////////////////////////////////////////
            // responseVariableList
            if (responseVariableList == null)
            {
                // Log texts ending in 1, 2 and 3 mark a null list, an empty list and a null first
                // variable, respectively.
                log.Error("子网掩码获取失败1");
                goto L;
            }

            int responseVariableListCount = responseVariableList.Count;
            if (responseVariableListCount < 1)
            {
                log.Error("子网掩码获取失败2");
                goto L;
            }

            Variable responseVariable = responseVariableList[0];
            if (responseVariable == null)
            {
                log.Error("子网掩码获取失败3");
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

            // The reply must name the requested OID exactly. A mismatch, such as a reply for the
            // .3.5 OID, is logged with both strings and rejected.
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
            // When the data is some other SNMP type, such as Integer32, the as-cast gives null and
            // GetRaw is not called. This check therefore covers both a wrong type and missing
            // bytes.
            if (responseData == null)
            {
                log.Error("无法获取响应数据字节数组");
                goto L;
            }

            int responseDataByteArrayLength = responseData.Length;

            // 打印调试
            StringBuilder responseDataByteArrayStringBuilder = new StringBuilder("ResponseDataByteArray: [");
            // The debug dump runs before the length test so that malformed replies are logged too;
            // an empty array prints as "[]".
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
            log.Debug(responseDataByteArrayStringBuilder.ToString());
            // 打印调试

            if (responseDataByteArrayLength != 4)
            {
                // Any length other than 4, such as 0 or 16, ends here with the length logged.
                log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}", responseDataByteArrayLength);
                goto L;
            }

            byte[] subNetMaskByteArray = new byte[4];
            subNetMaskByteArray[0] = responseData[0];
            subNetMaskByteArray[1] = responseData[1];
            subNetMaskByteArray[2] = responseData[2];
            subNetMaskByteArray[3] = responseData[3];

            IPAddress subNetMask1 = null;
            try
            {
                subNetMask1 = new IPAddress(subNetMaskByteArray);
            }
            catch (Exception e)
            {
                log.Error(e, "无法将字节数组转化为子网掩码: SubNetMaskByteArray: [{0}, {1}, {2}, {4}]", subNetMaskByteArray[0], subNetMaskByteArray[1], subNetMaskByteArray[2], subNetMaskByteArray[3]);
                goto L;
            }

            getError = false;
            subNetMask = subNetMask1.ToString();
        ///////////////////////////////////////////////////////

        L:
            JToken param1 = new JObject();

            // Error and SubNetMask are written on every path, and SubNetMask is null whenever
            // Error is true.
            param1["Error"] = getError;
            param1["SubNetMask"] = subNetMask;
            log.Debug("获取完成");
            return param1;
        }
    }
}
