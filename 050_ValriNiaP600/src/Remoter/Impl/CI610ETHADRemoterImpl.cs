/*
 * Reads a remote device's subnet mask over SNMP, step for step like the IP address reader but with
 * OID arc .3. GetSubNetMask parses the device address and sends an SNMP v2c GET to port 161 with a
 * 3000 ms timeout. It checks that the reply echoes the requested OID and holds a four-byte
 * IpAddress value, then formats the bytes as dotted text. Each failed step goes to Complete, which
 * always builds {"Error": bool, "SubNetMask": string or null}. The class is marked Obsolete.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using ValriNia.P600.Remoter;

namespace ValriNia.P600.Remoter.Impl
{
    [Obsolete]
    public class CI610ETHADRemoterImpl : ICI610ETHADRemoter
    {
        //=========================================================================

        // 日志输出对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        //=========================================================================

        // 内部业务: 应用工具: 获取子网掩码
        /* 输入参数: String param
         *     IP地址
         * 返回参数: Json JToken
         *     获得标识 = true: 失败 / = false: 成功
         *     子网掩码
         */
        public JToken GetSubNetMask(String param)
        {
            log.Debug("获取子网掩码...");
            // Initialised to failure; only the success step near the end clears it.
            Boolean isError = true;
            String uSubNetMask = null;

            // 准备参数
            if (String.IsNullOrEmpty(param))
            {
                // An empty or null address skips the SNMP exchange entirely and returns Error =
                // true with a null mask.
                goto Complete;
            }

            // 解析IP地址
            IPAddress ipAddress = null;
            // Text that IPAddress.Parse rejects, such as "abc", is logged with the offending input
            // and reported as Error = true.
            try
            {
                ipAddress = IPAddress.Parse(param);
            }
            catch (Exception ex)
            {
                log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", param);
                goto Complete;
            }

            // 准备请求包
            String reqMethod = "1.3.6.1.4.1.99619.3.2.1.3";
            // The OID string is kept in reqMethod so the reply's OID can be compared with it as
            // text below.
            ObjectIdentifier reqOID = new ObjectIdentifier(reqMethod);
            // 创建参数集
            List<Variable> reqVariables = new List<Variable>()
            {
                new Variable(reqOID)
            };

            // 发送请求
            IList<Variable> resVariables = null;
            try
            {
                // This is a blocking GET to port 161 with a 3000 ms timeout and the SNMPSettings
                // community. Any thrown exception, including a timeout, is logged and ends the
                // call with Error = true.
                resVariables = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddress, 161), new OctetString(SNMPSettings.Community), reqVariables, 3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "子网掩码获取失败");
                goto Complete;
            }

            // 解析响应包
            if (resVariables == null)
            {
                log.Error("子网掩码获取失败1");
                goto Complete;
            }
            // Guards the [0] index below against an empty reply list.
            if (resVariables.Count < 1)
            {
                log.Error("子网掩码获取失败2");
                goto Complete;
            }
            Variable resVariable = resVariables[0];
            if (resVariable == null)
            {
                log.Error("子网掩码获取失败3");
                goto Complete;
            }
            ISnmpData resMethod = resVariable.Id;
            if (resMethod == null)
            {
                log.Error("无法获取响应的请求方法");
                goto Complete;
            }
            String resMethodName = resMethod.ToString();
            if (String.IsNullOrEmpty(resMethodName))
            {
                log.Error("无法获取响应方法的字符串");
                goto Complete;
            }
            // The first variable's OID must match the requested one exactly, so a reply about
            // another object is never read as the mask.
            if (resMethodName != reqMethod)
            {
                log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", reqMethod, resMethodName);
                goto Complete;
            }
            
            // 解析数据
            ISnmpData resData = resVariable.Data;
            if (resData == null)
            {
                log.Error("无法获取响应数据");
                goto Complete;
            }
            // A value of any type other than SNMP IpAddress gives null here and is treated as
            // missing data.
            byte[] resDataByteArray = (resData as IP)?.GetRaw();
            if (resDataByteArray == null)
            {
                log.Error("无法获取响应数据字节数组");
                goto Complete;
            }
            int resDataByteArrayLength = resDataByteArray.Length;
            // Formats every received byte for the debug log before the length is checked, so
            // replies of the wrong size can still be inspected.
            StringBuilder resDataByteArrayStringBuilder = new StringBuilder("ResponseDataByteArray: [");
            if (resDataByteArrayLength > 0)
            {
                for (int i = 0; i < resDataByteArrayLength; i++)
                {
                    if (i > 0)
                    {
                        resDataByteArrayStringBuilder.Append(", ");
                    }
                    resDataByteArrayStringBuilder.Append(resDataByteArray[i]);
                }
            }
            resDataByteArrayStringBuilder.Append("]");
            log.Debug(resDataByteArrayStringBuilder.ToString());
            // Only a four-byte IPv4 value is accepted.
            if (resDataByteArrayLength != 4)
            {
                log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}", resDataByteArrayLength);
                goto Complete;
            }

            // 时候得到子网掩码
            Byte[] subNetMaskByteArray = new Byte[4];
            subNetMaskByteArray[0] = resDataByteArray[0];
            subNetMaskByteArray[1] = resDataByteArray[1];
            subNetMaskByteArray[2] = resDataByteArray[2];
            subNetMaskByteArray[3] = resDataByteArray[3];
            // 解析子网掩码
            IPAddress subNetMaskIPAddress = null;
            try
            {
                subNetMaskIPAddress = new IPAddress(subNetMaskByteArray);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法将字节数组转化为子网掩码: SubNetMaskByteArray: [{0}, {1}, {2}, {4}]", subNetMaskByteArray[0], subNetMaskByteArray[1], subNetMaskByteArray[2], subNetMaskByteArray[3]);
                goto Complete;
            }

            // 得出结果
            isError = false;
            uSubNetMask = subNetMaskIPAddress.ToString();
        // Every early exit lands here with SubNetMask still null.
        Complete:
            // 打包返回值
            JToken result = new JObject();
            result["Error"] = isError;
            result["SubNetMask"] = uSubNetMask;

            log.Debug("获取完成");

            return result;
        }
    }
}
