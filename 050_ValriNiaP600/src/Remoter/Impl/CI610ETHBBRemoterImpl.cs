/*
 * Writes a device's IPv4 address, subnet mask and gateway together in one SNMPv1 set request, then
 * confirms the change by comparing the bytes the device returns. UpdateETH takes the device to
 * contact from the top-level "IPAddress". GetRaw packs ETH.IPAddress, ETH.SubNetMask and
 * ETH.Gateway into a 12-byte block, and GetRequestVariableList wraps that block as one OctetString
 * variable. After Messenger.Set, UnpackResponseVariableList pulls the returned bytes from the
 * reply, and CompareRaw checks them against the packed request bytes; its result becomes the
 * method's return value. The class carries an AppService attribute naming it CI610ETHBBRemoter for
 * the ICI610ETHBBRemoter interface.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using ValriNia.P600.Remoter.Impl;
namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// CI610ETHBB的远程接头接口
    /// </summary>
    [AppService(Name = "CI610ETHBBRemoter", Type = typeof(ICI610ETHBBRemoter))]

    public class CI610ETHBBRemoterImpl : ICI610ETHBBRemoter
    {
        //日志记录器
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// 修改网络端口
        /// </summary>
        /// <param name="param">JSON参数，[{"InstanceId":12347,
        ///                                    "IPAddress":"192.168.6.39",
        ///                                    "ETH":{"IPAddress":"192.168.6.40",
        ///                                           "SubNetMask":"255.255.0.0",
        ///                                           "Gateway":"192.168.6.1"}},
        ///                                  ...]</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool UpdateETH(JToken param)
        {
            // Unlike the other remoters, this one sends all three network settings in a single
            // value rather than one setting per request.
            log.Debug("修改网络端口...");
            //方法执行结果
            bool ret = false;

            // A null parameter returns false before any parsing or network traffic.
            if (param == null)
            {
                //无参数
                goto finish;
            }

            // This address identifies the device to reach; the new settings come only from the ETH
            // object.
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

            //根据ETH JSON对象生成对应的原始数据
            byte[] ETHRAW = GetRaw(ETHJSON);
            // GetRaw returns null when any ETH field fails to parse or is not IPv4; in that case
            // nothing is sent.
            if (ETHRAW == null)
            {
                //网络端口参数不合法
                goto finish;
            }

            //根据ETH的原始的数据获取对应的设置变量列表
            IList<Lextm.SharpSnmpLib.Variable> requestVariableList = GetRequestVariableList(ETHRAW);

            //响应的设置变量列表
            IList<Lextm.SharpSnmpLib.Variable> responseVariableList = null;
            // Any exception from Set, such as a timeout after the one-second limit, is logged and
            // yields false.
            try
            {
                responseVariableList = Lextm.SharpSnmpLib.Messaging.Messenger.Set(
                    Lextm.SharpSnmpLib.VersionCode.V1,                              //SNMP版本号
                    new IPEndPoint(ipAddress, 161),                                 //远程设备EndPoint(IP和端口)
                    new Lextm.SharpSnmpLib.OctetString(SNMPSettings.Community),                  //共同体
                    requestVariableList,                                            //设置请求变量列表
                    1 * 1000);                                                       //超时1秒
            }
            catch (Exception e)
            {
                log.Error(e, "网络端口修改失败");
                goto finish;
            }

            //从变量列表中解包出修改后的设备信息
            byte[] ResponseETHRAW = UnpackResponseVariableList(responseVariableList);

            //对比原始设备信息和修改后的设备信息
            ret = CompareRaw(ETHRAW, ResponseETHRAW);

// All exits meet here so the completion debug line is written for both outcomes.
finish:
            log.Debug("修改完成");
            return ret;
        }

        /// <summary>
        /// 根据ETH表中的字段值，封装成原始值
        /// </summary>
        /// <param name="param">从JSON对象转化后的对象</param>
        /// <returns>封装后的原始数据</returns>
        private byte[] GetRaw(JToken param)
        {
            //设置用的原始数据值
            byte[] raw = null;

            string sIPAddress = null;    //IP地址
            string sSubNetMask = null;   //子网掩码
            string sGateway = null;      //网关

            // A null ETH object is accepted; all three fields then fall back to their defaults
            // below.
            if (param != null)
            {
                sIPAddress = param.Value<string>("IPAddress");      //IP地址
                sSubNetMask = param.Value<string>("SubNetMask");    //子网掩码
                sGateway = param.Value<string>("Gateway");          //网关
            }

            //IP地址
            if (string.IsNullOrEmpty(sIPAddress))
            {
                sIPAddress = "0.0.0.0";
            }

            //子网掩码
            if (string.IsNullOrEmpty(sSubNetMask))
            {
                sSubNetMask = "0.0.0.0";
            }

            //网关
            if (string.IsNullOrEmpty(sGateway))
            {
                sGateway = "0.0.0.0";
            }

            //IP地址对象
            IPAddress oIPAddress = null;
            try
            {
                oIPAddress = IPAddress.Parse(sIPAddress);
            }
            catch (Exception e)
            {
                log.Error(e, "IP地址不合法: IPAddress: {0}", sIPAddress);
                // After a parse failure the jump to finish returns null, even if earlier fields
                // were valid.
                goto finish;
            }

            //子网掩码对象
            IPAddress oSubNetMask = null;
            // Fields are parsed in the order IP, mask, gateway, and the first one that fails to
            // parse stops the packing.
            try
            {
                oSubNetMask = IPAddress.Parse(sSubNetMask);
            }
            catch (Exception e)
            {
                log.Error(e, "子网掩码不合法: SubNetMask: {0}", sSubNetMask);
                goto finish;
            }

            //网关对象
            IPAddress oGateway = null;
            try
            {
                oGateway = IPAddress.Parse(sGateway);
            }
            catch (Exception e)
            {
                log.Error(e, "网关不合法: Gateway: {0}", sGateway);
                goto finish;
            }

            //IP地址字节数组
            byte[] ipAddressBytes = oIPAddress.GetAddressBytes();

            //子网掩码字节数组
            byte[] subNetMaskBytes = oSubNetMask.GetAddressBytes();

            //网关字节数组
            byte[] gatewayBytes = oGateway.GetAddressBytes();

            // The null checks guard each GetAddressBytes result before it is copied into the
            // block.
            if (ipAddressBytes == null)
            {
                goto finish;
            }

            // IPv4 only; a 16-byte IPv6 result also returns null.
            if(ipAddressBytes.Length != 4)
            {
                goto finish;
            }

            if (subNetMaskBytes == null)
            {
                goto finish;
            }

            // The mask and the gateway must also be four bytes long, so an IPv6-form value in
            // either field returns null just as it does for the address.
            if (subNetMaskBytes.Length != 4)
            {
                goto finish;
            }

            if (gatewayBytes == null)
            {
                goto finish;
            }

            if (gatewayBytes.Length != 4)
            {
                goto finish;
            }

            raw = new byte[12];
            //IP地址
            raw[0] = ipAddressBytes[0];
            raw[1] = ipAddressBytes[1];
            raw[2] = ipAddressBytes[2];
            raw[3] = ipAddressBytes[3];
            //子网掩码
            raw[4] = subNetMaskBytes[0];
            raw[5] = subNetMaskBytes[1];
            raw[6] = subNetMaskBytes[2];
            raw[7] = subNetMaskBytes[3];
            //网关
            raw[8] = gatewayBytes[0];
            raw[9] = gatewayBytes[1];
            raw[10] = gatewayBytes[2];
            raw[11] = gatewayBytes[3];

// raw is still null on every path that jumps here before the array is allocated.
finish:
            return raw;
        }

        /// <summary>
        /// 根据本机端口的原始的数据获取对应的设置变量列表
        /// </summary>
        /// <param name="param">修改用设备信息</param>
        /// <returns>设置变量列表</returns>
        private IList<Lextm.SharpSnmpLib.Variable> GetRequestVariableList(byte[] param)
        {
            //设置变量列表
            IList<Lextm.SharpSnmpLib.Variable> ret = new List<Lextm.SharpSnmpLib.Variable>();

            //IP地址方法
            string sIPAddressMethod = "1.3.6.1.4.1.99619.3.2.1.8";
            //IP地址方法对象
            Lextm.SharpSnmpLib.ObjectIdentifier oIPAddressMethod = new Lextm.SharpSnmpLib.ObjectIdentifier(sIPAddressMethod);

            //IP地址值对象
            Lextm.SharpSnmpLib.OctetString ipAddressValue = null;
            // The whole 12-byte block goes out as a single OctetString under one OID; UpdateETH
            // passes only a non-null block here.
            ipAddressValue = new Lextm.SharpSnmpLib.OctetString(param);
            //IP地址变量对象
            Lextm.SharpSnmpLib.Variable ipAddressVar = new Lextm.SharpSnmpLib.Variable(oIPAddressMethod, ipAddressValue);
            // The returned list always has exactly this one entry.
            ret.Add(ipAddressVar);

            return ret;
        }

        /// <summary>
        /// 从响应的设置变量列表中解包信息
        /// </summary>
        /// <param name="param">响应的设置变量列表</param>
        /// <returns>设置变量列表中包含的原始数据，无法解包信息则返回null</returns>
        private byte[] UnpackResponseVariableList(IList<Lextm.SharpSnmpLib.Variable> param)
        {
            //解析出来的原始数据
            byte[] ret = null;

            // Each failed check returns null, which CompareRaw treats as "no data".
            if (param == null)
            {
                //传入参数为空
                goto finish;
            }

            // Only the first variable is read, matching the single variable that was sent.
            if (param.Count < 1)
            {
                goto finish;
            }

            //IP地址变量
            var ipAddressVar = param[0];
            if (ipAddressVar == null)
            {
                goto finish;
            }

            //IP地址值对象
            var ipAddressValue = ipAddressVar.Data;
            if (ipAddressValue == null)
            {
                goto finish;
            }

            //IP地址值类型
            var ipAddressType = ipAddressValue.TypeCode;
            // The value must report the OctetString type code and also cast to OctetString before
            // its bytes are taken.
            if(ipAddressType != Lextm.SharpSnmpLib.SnmpType.OctetString)
            {
                goto finish;
            }

            var ipOctetString = ipAddressValue as Lextm.SharpSnmpLib.OctetString;
            if (ipOctetString == null)
            {
                goto finish;
            }

            //IP地址原始值对象
            ret = ipOctetString.GetRaw();

finish:
            return ret;
        }

        /// <summary>
        /// 比较两个原始数据是否一致
        /// </summary>
        /// <param name="raw1">原始数据1</param>
        /// <param name="raw2">原始数据2</param>
        /// <returns>完全一致返回true,否则返回false</returns>
        private bool CompareRaw(byte[] raw1, byte[] raw2)
        {
            //比较结果
            bool rst = true;

            // Null and empty arrays are treated alike: two such inputs compare equal, while one of
            // them against a non-empty array compares unequal.
            if(raw1 == null)
            {
                //原始数据无效
                if(raw2 == null)
                {
                    //第二个原始数据也无效
                    rst = true;
                }
                else
                {
                    if (raw2.Length <= 0)
                    {
                        //第二个原始数据也无效
                        rst = true;
                    }
                    else
                    {
                        //第二个原始数据有效
                        rst = false;
                    }
                }
                goto finish;
            }
            else
            {
                // This branch repeats the null handling above for a raw1 that exists but holds
                // zero bytes.
                if (raw1.Length <= 0)
                {
                    //原始数据无效
                    if (raw2 == null)
                    {
                        //第二个原始数据也无效
                        rst = true;
                    }
                    else
                    {
                        if (raw2.Length <= 0)
                        {
                            //第二个原始数据也无效
                            rst = true;
                        }
                        else
                        {
                            //第二个原始数据有效
                            rst = false;
                        }
                    }
                    goto finish;
                }
            }

            // From here on raw1 is known to hold at least one byte.
            int raw1Length = raw1.Length;
            // When raw1 is non-empty, a null raw2 counts as length zero and so does not match.
            int raw2Length = raw2 == null ? 0 : raw2.Length;

            // Different lengths fail without reading content, for example 12 request bytes against
            // a 4-byte reply.
            if(raw1Length == raw2Length)
            {
                // The bytes are compared position by position; equal lengths guarantee that
                // raw2[i] is in range.
                for(int i = 0; i< raw1Length; i++)
                {
                    //从第一个原始数据获取单个字节
                    byte b1 = raw1[i];
                    //从第二个原始数据获取单个字节
                    byte b2 = raw2[i];
                    if(b1 != b2)
                    {
                        rst = false;
                        // The loop stops at the first differing byte, because one mismatch already
                        // decides the result.
                        break;
                    }
                }
            }
            else
            {
                rst = false;
            }
finish:
            return rst;
        }
    }
}
