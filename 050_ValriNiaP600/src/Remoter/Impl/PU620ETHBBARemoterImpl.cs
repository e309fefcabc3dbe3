/*
 * Writes a new MAC address to a remote device over SNMP and confirms it by reading back the
 * device's answer. UpdateMACAddress takes a JSON object whose top-level IPAddress names the device
 * to contact and whose ETH.MACAddress is the value to write. The MAC text is sent as UTF-8 in a
 * v2c Set to UDP port 161 with a 1000 ms timeout. The method returns true only when the reply
 * names the same OID and carries the same text; every other path returns false.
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
     * PU620以太网B区A组远程操控服务实现类.
     */
    [Obsolete]
    public class PU620ETHBBARemoterImpl : IPU620ETHBBARemoter
    {
        ///////////////////////////////////////////////////////////////////////////////////////////////////
        // 静态属性

        //Logger
        private static Logger log = LogManager.GetCurrentClassLogger();


        ///////////////////////////////////////////////////////////////////////////////////////////////////
        // 方法

        /**
         * 修改MAC地址.
         * 
         * @param param JObject[IPAddress,ETH[MACAddress]]
         * @return 问题描述
         */
        public bool UpdateMACAddress(JToken param)
        {
            // The returned flag starts false and is set true in one place only, after the echoed
            // MAC matches. Every goto E2 leaves it false.
            log.Debug("修改MAC地址...");

            //Error
            bool e = false;

            //Param
            if (param != null)
            {
                /////////////////////////////////////////////////////////////////////////
                //STEP 1: Parse IPAddress
                string directIPAddress = param.Value<string>("IPAddress");
                // The top-level IPAddress is the device to contact, not the new setting. If it is
                // missing or empty, the method returns false without any network traffic.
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
                //STEP 2: Parse MACAddress
                string macAddress = null;
                JToken ethData = param["ETH"];
                if (ethData != null)
                {
                    macAddress = ethData.Value<string>("MACAddress");
                }
                // A missing ETH object, a missing MACAddress or an empty string all fall back to
                // the fixed default below. A call with no ETH data therefore still sends a Set.
                if (String.IsNullOrEmpty(macAddress))
                {
                    macAddress = "6A:69:75:18:68:D4"; //默认MAC地址
                }


                /////////////////////////////////////////////////////////////////////////
                //STEP 3: Request variables
                //.1.3.6.1.4.1: OID 节点表示 Private Enterprise, 只有厂商才能增加
                //99619       : VID 厂商ID
                //对应为 1.3.6.1.4.1.99619.x.x.x.x
                string responseMethod = "1.3.6.1.4.1.99619.2.2.3.7";
                string responseMethodOid = responseMethod;
                ObjectIdentifier responseMethodOidObj = new ObjectIdentifier(responseMethodOid);
                OctetString requestValue = null;
                // The text is not parsed or validated as a MAC address. Its characters go over the
                // wire as UTF-8 bytes exactly as given.
                requestValue = new OctetString(macAddress, Encoding.UTF8);


                /////////////////////////////////////////////////////////////////////////
                //STEP 4: Response variables
                IList<Variable> responseVariableList = null;
                // Messenger.Set throws on a timeout or an SNMP error status. The exception is
                // logged and the method reports false.
                try
                {
                    responseVariableList = Messenger.Set(VersionCode.V2, new IPEndPoint(ipAddress, 161), new OctetString(SNMPSettings.Community), new List<Variable>{new Variable(responseMethodOidObj , requestValue)}, 1000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "MAC地址设置失败");
                    goto E2;
                }
                // The reply must hold at least one variable, and only the first one is checked.
                if(responseVariableList == null)
                {
                    log.Error("MAC地址设置失败1");
                    goto E2;
                }
                if(responseVariableList.Count < 1)
                {
                    log.Error("MAC地址设置失败2");
                    goto E2;
                }
                Variable responseData = responseVariableList[0];
                if(responseData == null)
                {
                    log.Error("MAC地址设置失败3");
                    goto E2;
                }
                ObjectIdentifier responseMethodObject = responseData.Id;
                if (responseMethodObject == null)
                {
                    log.Error("无法获取响应的请求方法");
                    goto E2;
                }
                string responseMethodString = responseMethodObject.ToString();
                if (String.IsNullOrEmpty(responseMethodString))
                {
                    log.Error("无法获取响应方法的字符串");
                    goto E2;
                }
                // The OID check is an exact string comparison against the dotted text that was
                // sent, so a reply for any other OID counts as a failure.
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
                // A reply value of any type other than OctetString makes the cast yield null,
                // which ends the call with false.
                byte[] responseDataByteArray = (responseData2 as OctetString)?.GetRaw();
                if (responseDataByteArray == null)
                {
                    log.Error("无法获取响应数据字节数组");
                    goto E2;
                }
                int responseDataByteArrayLength = responseDataByteArray.Length;
                // The reply bytes are logged in decimal, separated by commas. For example, bytes
                // 65, 66, 67 log as ResponseDataByteArray: [65, 66, 67], and an empty value logs
                // as ResponseDataByteArray: [].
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

                OctetString outputRequestOctetString = null;
                try
                {
                    outputRequestOctetString = new OctetString(responseDataByteArray);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法将响应字节数组转化为字符串");
                    goto E2;
                }
                // Decoding with UTF-8 mirrors how the request was encoded, so an unchanged echo
                // yields the same text.
                string outputRequestMacAddress = outputRequestOctetString.ToString(Encoding.UTF8);
                if (String.IsNullOrEmpty(outputRequestMacAddress))
                {
                    log.Error("无法获取MAC地址字符串");
                    goto E2;
                }
                // String.Equals is ordinal, so the device must echo the text character for
                // character in the same case. For example, aa:bb:cc:dd:ee:ff would not match
                // AA:BB:CC:DD:EE:FF.
                if (outputRequestMacAddress.Equals(macAddress))
                {
                    e = true;
                }
                else
                {
                    log.Error("MAC地址修改失败");
                }
            //Label
            E2:;
            }

            log.Debug("修改完成");
            return e;
        }
    }
}
