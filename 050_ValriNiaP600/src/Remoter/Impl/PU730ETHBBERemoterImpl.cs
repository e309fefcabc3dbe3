/*
 * Sets a remote device's gateway over SNMP and confirms the change by checking the value the
 * device echoes back. UpdateGateway only wraps SetGateway with start and finish debug logs.
 * SetGateway takes the target device from the top-level "IPAddress" field and the new gateway from
 * "ETH.Gateway". It encodes the gateway as four IPv4 bytes and sends one SNMP v1 Set. It returns
 * true only when the reply names the same OID and carries the same four bytes; each check that
 * fails returns false.
 */
#pragma warning disable 612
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
    /**
     * <summary> 
     * PU730ETH波形板基础编辑页B型-E远程接口实现-过时类 
     * </summary> 
     */
    [Obsolete]
    public class PU730ETHBBERemoterImpl : IPU730ETHBBERemoter
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The result is whatever SetGateway returns, so false covers null input, unparsable
        /// addresses, SNMP errors and a read-back mismatch alike.
        /// </summary>
        public bool UpdateGateway(JToken param)
        {
            log.Debug("修改网关...");

            bool success = SetGateway(param);

            log.Debug("修改完成");

            return success;
        }

        private bool SetGateway(JToken param)
        {
            if (param == null)
            {
                return false;
            }

            // The top-level "IPAddress" is the SNMP target, not the value written; null or empty
            // stops here before any network call.
            string ipAddress = param.Value<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                return false;
            }

            IPAddress requestIp = null;
            try
            {
                // IPAddress.Parse throws on malformed text, which is caught, logged and turned
                // into false.
                requestIp = IPAddress.Parse(ipAddress);
            }
            catch (Exception e)
            {
                log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", ipAddress);
                return false;
            }

            string gatewayString = null;
            JToken eth = param["ETH"];
            if (eth != null)
            {
                gatewayString = eth.Value<string>("Gateway");
            }
            if (string.IsNullOrEmpty(gatewayString))
            {
                gatewayString = "0.0.0.0";
            }
            IPAddress requestGateway = null;
            try
            {
                requestGateway = IPAddress.Parse(gatewayString);
            }
            catch (Exception e)
            {
                log.Error(e, "网关不合法: Gateway: {0}", gatewayString);
                return false;
            }
            byte[] requestGatewayBytes = requestGateway.GetAddressBytes();
            if (requestGatewayBytes == null)
            {
                return false;
            }
            if (requestGatewayBytes.Length != 4)
            {
                return false;
            }

            // The bytes are copied into a separate array that is kept for the byte-by-byte
            // comparison with the reply further down.
            byte[] requestDataByteArray = new byte[4];
            requestDataByteArray[0] = requestGatewayBytes[0];
            requestDataByteArray[1] = requestGatewayBytes[1];
            requestDataByteArray[2] = requestGatewayBytes[2];
            requestDataByteArray[3] = requestGatewayBytes[3];
            ISnmpData requestData = new IP(requestDataByteArray);
            if (requestData == null)
            {
                return false;
            }

            /**
             * 网关
             */
            string oidString = "1.3.6.1.4.1.99619.4.2.3.5";
            // The same oidString is reused to check the reply's OID, so changing it here changes
            // both the request and the expected response.
            ObjectIdentifier oid = new ObjectIdentifier(oidString);
            IList<Variable> variables = null;
            try
            {
                // One SNMP v1 Set goes to port 161 of the device with the configured community and
                // a 1000 ms timeout; exceptions from the library are caught and reported as false.
                variables = Messenger.Set(VersionCode.V1, new IPEndPoint(requestIp, 161), new OctetString(SNMPSettings.Community), new List<Variable> { new Variable(oid, requestData) }, 1000);
            }
            catch (Exception e)
            {
                log.Error(e, "网关设置失败");
                return false;
            }

            if (variables == null)
            {
                log.Error("网关设置失败1");
                return false;
            }

            if (variables.Count < 1)
            {
                log.Error("网关设置失败2");
                return false;
            }

            // Only the first variable of the reply is examined; any others are ignored.
            Variable variable = variables[0];
            if (variable == null)
            {
                log.Error("网关设置失败3");
                return false;
            }

            ObjectIdentifier responseOid = variable.Id;
            if (responseOid == null)
            {
                log.Error("无法获取响应的请求方法");
                return false;
            }

            string responseOidString = responseOid.ToString();
            if (string.IsNullOrEmpty(responseOidString))
            {
                log.Error("无法获取响应方法的字符串");
                return false;
            }

            // The reply must name exactly the requested OID, compared as text.
            if (responseOidString != oidString)
            {
                log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", oidString, responseOidString);
                return false;
            }

            ISnmpData responseData = variable.Data;
            if (responseData == null)
            {
                log.Error("无法获取响应数据");
                return false;
            }

            // Only an IP-typed reply yields bytes; any other SNMP data type gives null and a
            // failure.
            byte[] responseDataByteArray = responseData is IP ? ((IP)responseData).GetRaw() : null;
            if (responseDataByteArray == null)
            {
                log.Error("无法获取响应数据字节数组");
                return false;
            }

            int responseDataByteArrayLength = responseDataByteArray.Length;
            // Builds a debug line such as "ResponseDataByteArray: [192, 168, 1, 1]" before the
            // length check, so replies of the wrong length are logged too.
            StringBuilder builder = new StringBuilder("ResponseDataByteArray: [");
            if (responseDataByteArrayLength > 0)
            {
                for (int i = 0; i < responseDataByteArrayLength; i++)
                {
                    if (i > 0)
                    {
                        builder.Append(", ");
                    }
                    builder.Append(responseDataByteArray[i].ToString());
                }
            }
            builder.Append("]");
            log.Debug(builder.ToString());

            // Any reply length other than four bytes fails here, after it has been logged.
            if (responseDataByteArrayLength != 4)
            {
                log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}", responseDataByteArrayLength);
                return false;
            }

            // Compares with the sent bytes; the first difference stops the loop, and the method
            // then logs and returns false, so true means the device echoed the exact gateway.
            bool theSame = true;
            for (int k = 0; k < 4; k++)
            {
                byte requestByte = requestDataByteArray[k];
                byte responseByte = responseDataByteArray[k];
                if (requestByte == responseByte)
                {
                    continue;
                }
                theSame = false;
                break;
            }
            if (theSame)
            {
                return true;
            }

            log.Error("网关修改失败");

            return false;
        }

    }
}
