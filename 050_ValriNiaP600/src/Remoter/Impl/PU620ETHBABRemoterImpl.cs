/*
 * Reads a device's IPv4 address, subnet mask and gateway in one SNMP v2 GET of a single
 * OctetString and returns them as dotted strings with an Error flag. GetETH validates the target
 * address, sends the request built by GetRequestVariableList, and passes the reply to
 * UnpackResponseVariableList. That method slices the 12 raw bytes into three 4-byte groups and
 * returns a JObject, or null. GetETH then copies the three strings out, and every path ends at one
 * label that builds a JObject with Error, IPAddress, SubNetMask and Gateway keys.
 */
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
    /// <summary>
    /// 获取远程IP地址
    /// </summary>
    [AppService(Name = "PU620ETHBABRemoter", Type = typeof(IPU620ETHBABRemoter))]
    public class PU620ETHBABRemoterImpl : IPU620ETHBABRemoter
    {
        // Tag Method : ETH
        // OID: 1.3.6.1.4.1.99619.2.2.3.9
        // Type : OctetString (16 Bit)
        // Description : 端口资源   IP地址(4Byte) + 子网掩码(4Byte)  +  网关(4Byte)

        // auto generate 20240415 14:05 =========================================
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取ETH
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetETH(string param)
        {
            log.Debug("获取网络端口...");
            // Set to false only after the SNMP call returns without throwing; every earlier exit
            // keeps it true.
            bool getError = true;
            // must string
            string iPAddress = null;
            // must string
            string subNetMask = null;
            // must string
            string gateway = null;

            ////////////////////////////////////////////////
            // 检查IP地址
            ////////////////////////////////////////////////
            if (string.IsNullOrEmpty(param))
            {
                // Null or empty input skips the request and returns Error true with all three
                // values null.
                goto L;
            }
            IPAddress ipAddress = null;

            try
            {
                // Throws for text that is not an address literal, such as "abc", and the catch
                // turns that into the error exit.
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

                // Sends to port 161 with a 3000 ms timeout and the configured community. Any
                // exception, including a timeout, lands in the catch and takes the error exit.
                responseVariableList = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddress, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
            }
            catch (Exception e)
            {
                log.Error(e, "网络端口获取失败");
                goto L;
            }
            getError = false;

            ////////////////////////////////////////////////////////
            JToken responseVariable = UnpackResponseVariableList(responseVariableList);
            // A null from UnpackResponseVariableList leaves all three strings null.
            if (responseVariable == null)
            {
                goto L;
            }
            // These keys must match the ones UnpackResponseVariableList writes; renaming one side
            // requires renaming the other.
            iPAddress = responseVariable.Value<string>("IPAddress");
            subNetMask = responseVariable.Value<string>("SubNetMask");
            gateway = responseVariable.Value<string>("Gateway");

        //////////////////////////////////////////////////////
        // 响应数据解构
        //////////////////////////////////////////////////////
        L:
            JToken param1 = new JObject();
            param1["Error"] = getError;
            param1["IPAddress"] = iPAddress;
            param1["SubNetMask"] = subNetMask;
            param1["Gateway"] = gateway;

            log.Debug("获取完成");
            return param1;
        }

        /// <summary>
        /// 获取请求参数
        /// </summary>
        /// <returns></returns>
        private IList<Variable> GetRequestVariableList()
        {
            // One variable holding only the OID. A Variable made from just an OID carries an SNMP
            // Null value, as a GET request needs.
            IList<Variable> requestVariableList = new List<Variable>();
            string method = "1.3.6.1.4.1.99619.2.2.3.9";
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
        private JToken UnpackResponseVariableList(IList<Variable> param)
        {
            // Stays null on every rejected reply, so the caller detects failure by a null result.
            JToken param1 = null;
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
            byte[] responseOctetDataStringByteArray = responseOctetDataString.GetRaw();
            if (responseOctetDataStringByteArray == null)
            {
                goto L;
            }
            int responseOctetDataLength = responseOctetDataStringByteArray.Length;
            // A reply of any length other than 12, such as 8 or 16 bytes, is rejected here and
            // null is returned.
            if (responseOctetDataLength != 12)
            {
                goto L;
            }

            // Example: raw bytes 192,168,1,10,255,255,255,0,192,168,1,1 split into [192,168,1,10],
            // [255,255,255,0] and [192,168,1,1]. Byte order is kept as sent, so the first byte of
            // each group becomes the first number of its dotted form.
            byte[] ipAddressByteArray = new byte[4];
            byte[] subNetMaskByteArray = new byte[4];
            byte[] gatewayByteArray = new byte[4];
            ipAddressByteArray[0] = responseOctetDataStringByteArray[0];
            ipAddressByteArray[1] = responseOctetDataStringByteArray[1];
            ipAddressByteArray[2] = responseOctetDataStringByteArray[2];
            ipAddressByteArray[3] = responseOctetDataStringByteArray[3];

            subNetMaskByteArray[0] = responseOctetDataStringByteArray[4];
            subNetMaskByteArray[1] = responseOctetDataStringByteArray[5];
            subNetMaskByteArray[2] = responseOctetDataStringByteArray[6];
            subNetMaskByteArray[3] = responseOctetDataStringByteArray[7];

            gatewayByteArray[0] = responseOctetDataStringByteArray[8];
            gatewayByteArray[1] = responseOctetDataStringByteArray[9];
            gatewayByteArray[2] = responseOctetDataStringByteArray[10];
            gatewayByteArray[3] = responseOctetDataStringByteArray[11];

            IPAddress ipAddress = null;
            try
            {
                // The IPAddress(byte[]) constructor treats a 4-byte array as IPv4. Each of the
                // three conversions has its own catch, which logs the bytes and returns null.
                ipAddress = new IPAddress(ipAddressByteArray);
            }
            catch (Exception e)
            {
                log.Error(e, "无法将字节数组转化为IP地址: IPAddressByteArray: [{0}, {1}, {2}, {4}]", ipAddressByteArray[0], ipAddressByteArray[1], ipAddressByteArray[2], ipAddressByteArray[3]);
                goto L;
            }

            IPAddress subNetMask = null;
            try
            {
                subNetMask = new IPAddress(subNetMaskByteArray);
            }
            catch (Exception e)
            {
                log.Error(e, "无法将字节数组转化为子网掩码: SubNetMaskByteArray: [{0}, {1}, {2}, {4}]", subNetMaskByteArray[0], subNetMaskByteArray[1], subNetMaskByteArray[2], subNetMaskByteArray[3]);
                goto L;
            }

            IPAddress gateway = null;
            try
            {
                gateway = new IPAddress(gatewayByteArray);
            }
            catch (Exception e)
            {
                log.Error(e, "无法将字节数组转化为网关: GatewayByteArray: [{0}, {1}, {2}, {4}]", gatewayByteArray[0], gatewayByteArray[1], gatewayByteArray[2], gatewayByteArray[3]);
                goto L;
            }

            string ipAddressString = ipAddress.ToString();
            string subNetMaskString = subNetMask.ToString();
            string gatewayString = gateway.ToString();
            // The JObject is created only after all three conversions succeed, so a non-null
            // result always has all three keys.
            param1 = new JObject();
            param1["IPAddress"] = ipAddressString;
            param1["SubNetMask"] = subNetMaskString;
            param1["Gateway"] = gatewayString;

        L:
            return param1;
        }

        // auto generate 20240415 14:05 =========================================
    }
}
