/*
 * Sends one SNMPv1 set request that writes a MAC address string to a remote device, then accepts
 * the result only if the device echoes the same text back. UpdateMACAddress takes the device to
 * contact from the top-level "IPAddress" field and the value to write from "ETH.MACAddress",
 * falling back to a fixed string when that field is absent or empty. The request goes to port 161,
 * the standard SNMP port, using the community read from SNMPSettings.Community. The reply's first
 * variable must carry the same OID and an OctetString whose UTF-8 text equals the string that was
 * sent. Each checked failure logs an error and jumps to the finish label, leaving the result
 * false.
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using ValriNia.P600.Remoter.Impl;
namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// CI610ETHBA的远程接头接口
    /// </summary>
    [Obsolete]
    public class CI610ETHBARemoterImpl : ICI610ETHBARemoter
    {
        //日志记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改MAC地址
        /// </summary>
        /// <param name="param">JSON参数，[{"InstanceId":12347,"IPAddress":"192.168.6.39","ETH":{"MACAddress":"6A:69:75:18:68:D4"}},...]</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool UpdateMACAddress(JToken param)
        {
            log.Debug("修改MAC地址...");
            //方法执行结果
            bool ret = false;

            // A null parameter leaves ret false and goes straight to the closing debug log, so no
            // request is sent.
            if (param == null)
            {
                //无参数
                goto finish;
            }

            // The top-level IPAddress names the device to contact, not the value being written; a
            // missing or empty value ends the call with false.
            string sIPAddress = param.Value<string>("IPAddress");
            if (string.IsNullOrEmpty(sIPAddress))
            {
                //未指定IP地址
                goto finish;
            }

            //远端设备的IP地址
            IPAddress ipAddress = null;
            // Parse throws on malformed text; the exception is logged together with the raw string
            // and the method returns false without sending anything.
            try
            {
                ipAddress = IPAddress.Parse(sIPAddress);
            }
            catch (Exception e)
            {
                log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", sIPAddress);
                goto finish;
            }

            //从JSON参数中获取ETH JSON对象
            JToken ETHJSON = param["ETH"];

            //特定的MAC地址
            string sTarMACAddress = null;
            // A missing ETH object is not an error here: the MAC stays null and the fallback below
            // supplies a value.
            if (ETHJSON != null)
            {
                sTarMACAddress = ETHJSON.Value<string>("MACAddress");
            }

            // Because of this fallback, an absent or empty ETH.MACAddress still produces a set
            // request carrying the fixed string.
            if (string.IsNullOrEmpty(sTarMACAddress))
            {
                //未指定MAC地址
                sTarMACAddress = "6A:69:75:18:68:D4";
            }

            //MAC地址方法
            string sMACAddressMethod = "1.3.6.1.4.1.99619.3.2.1.6";                 //MAC地址方法
            // The OID is kept as text in sMACAddressMethod because the reply's OID is later
            // compared against this exact string.
            Lextm.SharpSnmpLib.ObjectIdentifier oMACAddressMethod = new Lextm.SharpSnmpLib.ObjectIdentifier(sMACAddressMethod); //MAC地址方法对象
            IList<Lextm.SharpSnmpLib.Variable> responseVariableList = null;
            try
            {
                // The MAC is sent as the UTF-8 bytes of its text form, 17 bytes for a
                // colon-separated address like the one in the parameter doc, not as six raw bytes;
                // any exception from Set, including a timeout, is logged and yields false.
                responseVariableList = Lextm.SharpSnmpLib.Messaging.Messenger.Set(
                    Lextm.SharpSnmpLib.VersionCode.V1,                              //SNMP版本号
                    new IPEndPoint(ipAddress, 161),                                 //远程设备EndPoint(IP和端口)
                    new Lextm.SharpSnmpLib.OctetString(SNMPSettings.Community),                  //共同体
                    new List<Lextm.SharpSnmpLib.Variable>                           //设置请求变量列表  
                    {
                        //修改MAC地址
                        new Lextm.SharpSnmpLib.Variable(oMACAddressMethod, 
                            new Lextm.SharpSnmpLib.OctetString(sTarMACAddress, Encoding.UTF8)),
                    },
                    1 * 1000);                                                       //超时1秒
            }
            catch (Exception e)
            {
                log.Error(e, "MAC地址设置失败");
                goto finish;
            }
            // The checks below accept a reply only when its first variable exists; variables after
            // index 0 are ignored.
            if (responseVariableList == null)
            {
                log.Error("MAC地址设置失败1");
                goto finish;
            }
            if (responseVariableList.Count < 1)
            {
                log.Error("MAC地址设置失败2");
                goto finish;
            }
            var tmpVar = responseVariableList[0];
            if (tmpVar == null)
            {
                log.Error("MAC地址设置失败3");
                goto finish;
            }
            Lextm.SharpSnmpLib.ObjectIdentifier tmpObjectId = tmpVar.Id;
            if (tmpObjectId == null)
            {
                log.Error("无法获取响应的请求方法");
                goto finish;
            }
            // OIDs are compared as dotted strings, so the reply must render exactly like the
            // request OID.
            string sTmpObjectId = tmpObjectId.ToString();
            if (string.IsNullOrEmpty(sTmpObjectId))
            {
                log.Error("无法获取响应方法的字符串");
                goto finish;
            }
            if (sTmpObjectId != sMACAddressMethod)
            {
                log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", sMACAddressMethod, sTmpObjectId);
                goto finish;
            }
            var tmpData = tmpVar.Data;
            if (tmpData == null)
            {
                log.Error("无法获取响应数据");
                goto finish;
            }
            // A reply value of any type other than OctetString makes the cast yield null, which
            // ends the call with false.
            var responseDataByteArray = (tmpData as Lextm.SharpSnmpLib.OctetString)?.GetRaw();
            if (responseDataByteArray == null)
            {
                log.Error("无法获取响应数据字节数组");
                goto finish;
            }
            var responseDataByteArrayLength = responseDataByteArray.Length;
            // Builds a debug line listing each byte in decimal, for example bytes 0x36 and 0x41
            // give "ResponseDataByteArray: [54, 65]", while an empty array gives "[]".
            StringBuilder logData = new StringBuilder("ResponseDataByteArray: [");
            if (responseDataByteArrayLength > 0)
            {
                for (int i = 0; i < responseDataByteArrayLength; i++)
                {
                    if (i > 0)
                    {
                        logData.Append(", ");
                    }
                    logData.Append(responseDataByteArray[i].ToString());
                }
            }
            logData.Append("]");
            log.Debug(logData.ToString());
            Lextm.SharpSnmpLib.OctetString tmpOctetStr = null;
            try
            {
                // The raw bytes are wrapped again so they can be decoded as UTF-8 text below.
                tmpOctetStr = new Lextm.SharpSnmpLib.OctetString(responseDataByteArray);
            }
            catch(Exception e)
            {
                log.Error(e, "无法将响应字节数组转化为字符串");
            }
            string sResponseMACAddress = tmpOctetStr.ToString(Encoding.UTF8);
            // Decoded text that is empty counts as a failed update.
            if (string.IsNullOrEmpty(sResponseMACAddress))
            {
                log.Error("无法获取MAC地址字符串");
                goto finish;
            }
            // The reply text is compared with the MAC address that was sent.
            if (sTarMACAddress == sResponseMACAddress)
            {
                // String == is an exact, case-sensitive comparison, so a reply in lower case or
                // with different separators is treated as a failure.
                ret = true;
            }
            else
            {
                log.Error("MAC地址修改失败");
                goto finish;
            }
// Every exit path meets here, so the completion debug line is logged whether or not the update
// succeeded.
finish:
            log.Debug("修改完成");
            return ret;
        }
    }
}
