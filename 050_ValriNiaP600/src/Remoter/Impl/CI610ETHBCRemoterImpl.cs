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
    /// CI610ETHBC的远程接头接口
    /// </summary>
    [Obsolete]
    public class CI610ETHBCRemoterImpl : ICI610ETHBCRemoter
    {
        //日志记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改IP地址
        /// </summary>
        /// <param name="param">JSON参数，[{"InstanceId":12347,"IPAddress":"192.168.6.39","ETH":{"IPAddress":"192.168.6.40"}},...]</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool UpdateIPAddress(JToken param)
        {
            log.Debug("修改IP地址...");
            //方法执行结果
            bool ret = false;

            // A null parameter returns false and sends nothing.
            if (param == null)
            {
                //无参数
                goto finish;
            }

            // This is the address the request is sent to, not the new address.
            string sIPAddress = param.Value<string>("IPAddress");
            if (string.IsNullOrEmpty(sIPAddress))
            {
                //未指定IP地址
                goto finish;
            }

            //远端设备的IP地址
            IPAddress ipAddress = null;
            // A malformed device address is logged with its text and ends the call with false.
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

            //特定的IP地址
            string sTarIPAddress = null;
            if (ETHJSON != null)
            {
                sTarIPAddress = ETHJSON.Value<string>("IPAddress");
            }

            if (string.IsNullOrEmpty(sTarIPAddress))
            {
                //未指定IP地址
                sTarIPAddress = "0.0.0.0";
            }

            IPAddress targetIPAddress = null;
            try
            {
                // The new address is parsed separately from the device address; bad text here also
                // returns false without sending.
                targetIPAddress = IPAddress.Parse(sTarIPAddress);
            }
            catch (Exception e)
            {
                log.Error(e, "IP地址不合法: IPAddress: {0}", sTarIPAddress);
                goto finish;
            }

            byte[] ipAddressBytes = targetIPAddress.GetAddressBytes();

            if (ipAddressBytes == null)
            {
                goto finish;
            }

            // Only a 4-byte IPv4 result continues; a 16-byte IPv6 address ends the call with
            // false.
            if(ipAddressBytes.Length != 4)
            {
                goto finish;
            }

            // A separate copy of the four bytes is kept because it is both wrapped for sending and
            // used as the reference in the final comparison.
            byte[] addressData = new byte[4];
            addressData[0] = ipAddressBytes[0];
            addressData[1] = ipAddressBytes[1];
            addressData[2] = ipAddressBytes[2];
            addressData[3] = ipAddressBytes[3];

            Lextm.SharpSnmpLib.ISnmpData ipSetData = new Lextm.SharpSnmpLib.IP(addressData);

            if (ipSetData == null)
            {
                goto finish;
            }

            // The OID is kept as text so that the reply's OID can be compared with this exact
            // string.
            string sIPAddressMethod = "1.3.6.1.4.1.99619.3.2.1.2";                 //IP地址方法
            Lextm.SharpSnmpLib.ObjectIdentifier oIPAddressMethod = new Lextm.SharpSnmpLib.ObjectIdentifier(sIPAddressMethod); //IP地址方法对象
            IList<Lextm.SharpSnmpLib.Variable> responseVariableList = null;
            try
            {
                // Any exception from Set, including a timeout, is logged and yields false.
                responseVariableList = Lextm.SharpSnmpLib.Messaging.Messenger.Set(
                    Lextm.SharpSnmpLib.VersionCode.V1,                              //SNMP版本号
                    new IPEndPoint(ipAddress, 161),                                 //远程设备EndPoint(IP和端口)
                    new Lextm.SharpSnmpLib.OctetString(SNMPSettings.Community),                  //共同体
                    new List<Lextm.SharpSnmpLib.Variable>                           //设置请求变量列表  
                    {
                        //修改IP地址
                        new Lextm.SharpSnmpLib.Variable(oIPAddressMethod, ipSetData),
                    },
                    1 * 1000);                                                       //超时1秒
            }
            catch (Exception e)
            {
                log.Error(e, "IP地址设置失败");
                goto finish;
            }
            // Only the reply's first variable is examined; later variables are ignored.
            if (responseVariableList == null)
            {
                log.Error("IP地址设置失败1");
                goto finish;
            }
            if (responseVariableList.Count < 1)
            {
                log.Error("IP地址设置失败2");
                goto finish;
            }
            var tmpVar = responseVariableList[0];
            if (tmpVar == null)
            {
                log.Error("IP地址设置失败3");
                goto finish;
            }
            Lextm.SharpSnmpLib.ObjectIdentifier tmpObjectId = tmpVar.Id;
            if (tmpObjectId == null)
            {
                log.Error("无法获取响应的请求方法");
                goto finish;
            }
            // OIDs are compared by their dotted-string form.
            string sTmpObjectId = tmpObjectId.ToString();
            if (string.IsNullOrEmpty(sTmpObjectId))
            {
                log.Error("无法获取响应方法的字符串");
                goto finish;
            }
            if (sTmpObjectId != sIPAddressMethod)
            {
                log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", sIPAddressMethod, sTmpObjectId);
                goto finish;
            }
            var tmpData = tmpVar.Data;
            if (tmpData == null)
            {
                log.Error("无法获取响应数据");
                goto finish;
            }
            // A reply value that is not an IpAddress makes the cast yield null, so the call fails
            // here.
            var responseDataByteArray = (tmpData as Lextm.SharpSnmpLib.IP)?.GetRaw();
            if (responseDataByteArray == null)
            {
                log.Error("无法获取响应数据字节数组");
                goto finish;
            }
            // The length is taken from the reply bytes, so the length check below rejects a reply
            // that does not carry exactly four bytes.
            var responseDataByteArrayLength = responseDataByteArray.Length;
            // The debug line lists the reply bytes in decimal, for example "ResponseDataByteArray:
            // [192, 168, 6, 40]".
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
            if (responseDataByteArrayLength != 4)
            {
                log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}", responseDataByteArrayLength);
                goto finish;
            }
            bool check = true;
            for (int i = 0; i < 4; i++)
            {
                byte data1 = addressData[i];
                byte data2 = responseDataByteArray[i];
                if (data1 == data2)
                {

                }
                else
                {
                    check = false;
                    break;
                }
            }
            if (check)
            {
                // true is set only after all four bytes have matched.
                ret = true;
            }
            else
            {
                log.Error("IP地址修改失败");
                goto finish;
            }
// All exits meet here so the completion debug line is logged for both outcomes.
finish:
            log.Debug("修改完成");
            return ret;
        }
    }
}
