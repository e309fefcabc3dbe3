/*
 * Changes a remote device's IP address over SNMP and checks the device's echo of the new value.
 * UpdateIPAddress reads two addresses from its JSON input: the top-level IPAddress is where the
 * request goes, and ETH.IPAddress is the new address to write. The new address is sent as an SNMP
 * IpAddress value in a v2c Set to UDP port 161 with a 1000 ms timeout. The method returns true
 * only when the reply names the same OID and carries the same four bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

using NLog;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;


namespace ValriNia.P600.Remoter.Impl
{
    /**
     * PU620以太网B区C组远程操控服务实现类.
     */
    [Obsolete]
    public class PU620ETHBBCRemoterImpl : IPU620ETHBBCRemoter
    {
        ///////////////////////////////////////////////////////////////////////////////////////////////////
        // 静态属性

        //Logger
        private static Logger log = LogManager.GetCurrentClassLogger();


        ///////////////////////////////////////////////////////////////////////////////////////////////////
        // 方法

        /**
         * 修改IP地址.
         * 
         * @param param JObject[IPAddress,ETH[IPAddress]]
         * @return 问题描述
         */
        public bool UpdateIPAddress(JToken param)
        {
            // Success is recorded in one place, after the four-byte comparison, and any goto E2
            // returns false.
            log.Debug("修改IP地址...");

            //Error
            bool e = false;

            //Param
            if (param != null)
            {
                /////////////////////////////////////////////////////////////////////////
                //STEP 1: Parse IPAddress
                string directIPAddress = param.Value<string>("IPAddress");
                // An empty target address returns false with no network traffic.
                if (String.IsNullOrEmpty(directIPAddress)) goto E2;

                IPAddress ipAddress = null;
                try
                {
                    ipAddress = IPAddress.Parse(directIPAddress);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", directIPAddress);
                    goto E2;
                }


                /////////////////////////////////////////////////////////////////////////
                //STEP 2: Parse IPAddress
                string ethIPAddress = null;
                JToken ethData = param["ETH"];
                if (ethData != null)
                {
                    ethIPAddress = ethData.Value<string>("IPAddress");
                }
                // A missing ETH object or field, or an empty string, becomes 0.0.0.0. Such a call
                // still sends a write of four zero bytes.
                if (String.IsNullOrEmpty(ethIPAddress))
                {
                    ethIPAddress = "0.0.0.0"; //默认IP地址
                }
                IPAddress ethIPAddress2 = null;
                try
                {
                    // Parse accepts short forms such as 10.1, which becomes 10.0.0.1. Malformed
                    // text throws, and the catch below reports false.
                    ethIPAddress2 = IPAddress.Parse(ethIPAddress);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "IP地址不合法: IPAddress: {0}", ethIPAddress);
                    goto E2;
                }

                byte[] ipAddressByteArray = ethIPAddress2.GetAddressBytes();

                if (ipAddressByteArray == null) goto E2;
                // IPv6 text parses but gives 16 bytes and stops here, because the IpAddress value
                // holds only four bytes.
                if (ipAddressByteArray.Length != 4) goto E2;
                byte[] ipAddressByteArray3 = new byte[4];
                ipAddressByteArray3[0] = ipAddressByteArray[0];
                ipAddressByteArray3[1] = ipAddressByteArray[1];
                ipAddressByteArray3[2] = ipAddressByteArray[2];
                ipAddressByteArray3[3] = ipAddressByteArray[3];

                // The SNMP value is an IP address value of the four address bytes.
                ISnmpData requestData2 = new IP(ipAddressByteArray3);
                if (requestData2 == null) goto E2;


                /////////////////////////////////////////////////////////////////////////
                //STEP 3: Request variables
                //.1.3.6.1.4.1: OID 节点表示 Private Enterprise, 只有厂商才能增加
                //99619       : VID 厂商ID
                //对应为 1.3.6.1.4.1.99619.x.x.x.x
                String responseMethod = "1.3.6.1.4.1.99619.2.2.3.3";
                String responseMethodOid = responseMethod;
                ObjectIdentifier responseMethodOidObj = new ObjectIdentifier(responseMethodOid);


                /////////////////////////////////////////////////////////////////////////
                //STEP 4: Response variables
                IList<Variable> responseVariableList = null;
                // Messenger.Set throws on a timeout or an SNMP error status. Both are logged and
                // the method reports false.
                try
                {
                    responseVariableList = Messenger.Set(VersionCode.V2, new IPEndPoint(ipAddress, 161), new OctetString(SNMPSettings.Community), new List<Variable>{new Variable(responseMethodOidObj , requestData2)}, 1000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "IP地址设置失败");
                    goto E2;
                }
                if(responseVariableList == null)
                {
                    log.Error("IP地址设置失败1");
                    goto E2;
                }
                if(responseVariableList.Count < 1)
                {
                    log.Error("IP地址设置失败2");
                    goto E2;
                }
                Variable responseData = responseVariableList[0];
                if(responseData == null)
                {
                    log.Error("IP地址设置失败3");
                    goto E2;
                }
                ObjectIdentifier responseMethodObject = responseData.Id;
                if (responseMethodObject == null)
                {
                    log.Error("无法获取响应的请求方法");
                    goto E2;
                }
                string responseMethodString = responseMethodObject.ToString();
                if (string.IsNullOrEmpty(responseMethodString))
                {
                    log.Error("无法获取响应方法的字符串");
                    goto E2;
                }
                // The reply OID must match the request OID text exactly. Otherwise the echo
                // belongs to another object and is rejected.
                if (!responseMethodString.Equals(responseMethod))
                {
                    log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", responseMethod, responseMethodString);
                    goto E2;
                }

                ISnmpData responseData2 = responseData.Data;
                if (responseData2 == null)
                {
                    log.Error("无法获取响应数据");
                    goto E2;
                }
                // Only an IpAddress reply yields bytes here. An OctetString or any other type
                // casts to null and fails.
                byte[] responseDataByteArray = (responseData2 as IP)?.GetRaw();
                if (responseDataByteArray == null)
                {
                    log.Error("无法获取响应数据字节数组");
                    goto E2;
                }
                int responseDataByteArrayLength = responseDataByteArray.Length;
                StringBuilder sb = new StringBuilder("ResponseDataByteArray: [");
                if (responseDataByteArrayLength > 0)
                {
                    for (int x = 0; x < responseDataByteArrayLength; x += 1)
                    {
                        if (x > 0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(responseDataByteArray[x].ToString());
                    }
                }
                sb.Append("]");
                log.Debug(sb.ToString());

                // The length is checked before the loop, so indexing the echo cannot run past its
                // end.
                if(responseDataByteArrayLength != 4)
                {
                    log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}", responseDataByteArrayLength);
                    goto E2;
                }
                bool isSameIPAddress = true;
                for(int x = 0; x < 4; x += 1)
                {
                    byte requestByte = ipAddressByteArray[x];
                    byte responseByte = responseDataByteArray[x];
                    if(requestByte != responseByte)
                    {
                        isSameIPAddress = false;
                        break;
                    }
                }
                if(isSameIPAddress)
                {
                    e = true;
                }
                else
                {
                    log.Error("IP地址修改失败");
                }
            //Label
            E2:;
            }

            log.Debug("修改完成");
            return e;
        }
    }
}
