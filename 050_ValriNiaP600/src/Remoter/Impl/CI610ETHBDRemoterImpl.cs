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
    /// CI610ETHBD的远程接头接口
    /// </summary>
    [Obsolete]
    public class CI610ETHBDRemoterImpl : ICI610ETHBDRemoter
    {
        //日志记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改子网掩码
        /// </summary>
        /// <param name="param">JSON参数，[{"InstanceId":12347,"IPAddress":"192.168.6.39","ETH":{"SubNetMask":"255.255.255.0"}},...]</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool UpdateSubNetMask(JToken param)
        {
            log.Debug("修改子网掩码...");
            //方法执行结果
            bool ret = false;

            // A null parameter returns false and sends nothing.
            if (param == null)
            {
                //无参数
                goto finish;
            }

            // This address selects the device to contact; the mask being written comes from the
            // ETH object.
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
            //特定的子网掩码字符串
            string sSubNetMask = null;
            if (ETHJSON != null)
            {
                sSubNetMask = ETHJSON.Value<string>("SubNetMask");
            }

            if(string.IsNullOrEmpty(sSubNetMask))
            {
                //未指定子网掩码
                sSubNetMask = "0.0.0.0";
            }

            IPAddress subNetMask = null;
            try
            {
                subNetMask = IPAddress.Parse(sSubNetMask);
            }
            catch(Exception e)
            {
                log.Error(e, "子网掩码不合法: SubNetMask: {0}", sSubNetMask);
                goto finish;
            }

            byte[] maskAddress = subNetMask.GetAddressBytes();

            if(maskAddress == null)
            {
                goto finish;
            }

            // Only a 4-byte IPv4 result continues; an IPv6-form value ends the call with false.
            if(maskAddress.Length != 4)
            {
                goto finish;
            }

            // The four bytes are copied into their own array, which is wrapped for sending and
            // later used as the reference for comparison.
            byte[] addressData = new byte[4];
            addressData[0] = maskAddress[0];
            addressData[1] = maskAddress[1];
            addressData[2] = maskAddress[2];
            addressData[3] = maskAddress[3];

            Lextm.SharpSnmpLib.ISnmpData subNetMaskData = new Lextm.SharpSnmpLib.IP(addressData);

            if (subNetMaskData == null)
            {
                goto finish;
            }

            // The OID is kept as text so that the reply's OID can be compared with this exact
            // string.
            string sSubNetMaskMethod = "1.3.6.1.4.1.99619.3.2.1.3";                 //子网掩码方法
            Lextm.SharpSnmpLib.ObjectIdentifier oSubNetMaskMethod = new Lextm.SharpSnmpLib.ObjectIdentifier(sSubNetMaskMethod); //子网掩码方法对象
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
                        //修改子网掩码
                        new Lextm.SharpSnmpLib.Variable(oSubNetMaskMethod, subNetMaskData),
                    },
                    1 * 1000);                                                       //超时1秒
            }
            catch (Exception e)
            {
                log.Error(e, "子网掩码设置失败");
                goto finish;
            }
            // Only the reply's first variable is examined; later variables are ignored.
            if (responseVariableList == null)
            {
                log.Error("子网掩码设置失败1");
                goto finish;
            }
            if (responseVariableList.Count < 1)
            {
                log.Error("子网掩码设置失败2");
                goto finish;
            }
            var tmpVar = responseVariableList[0];
            if (tmpVar == null)
            {
                log.Error("子网掩码设置失败3");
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
            if (sTmpObjectId != sSubNetMaskMethod)
            {
                log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", sSubNetMaskMethod, sTmpObjectId);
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
            var responseDataByteArrayLength = addressData.Length;
            // The debug line lists the bytes of addressData, the mask built from the request, in
            // decimal, for example "[255, 255, 255, 0]".
            StringBuilder logData = new StringBuilder("ResponseDataByteArray: [");
            if (responseDataByteArrayLength > 0)
            {
                for(int i = 0; i < responseDataByteArrayLength; i++)
                {
                    if (i > 0)
                    {
                        logData.Append(", ");
                    }
                    logData.Append(addressData[i].ToString());
                }
            }
            logData.Append("]");
            log.Debug(logData.ToString());
            // The length tested here is that of addressData, which was created with four elements
            // above.
            if(responseDataByteArrayLength != 4)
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
                log.Error("子网掩码修改失败");
                goto finish;
            }

// All exits meet here so the completion debug line is logged for both outcomes.
finish:
            log.Debug("修改完成");
            return ret;
        }
    }
}
