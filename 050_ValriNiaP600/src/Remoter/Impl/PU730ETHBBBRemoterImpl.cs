/*
 * Writes a device's IP address, subnet mask and gateway in a single SNMP v2c SET, then confirms
 * the write by comparing the echoed bytes. UpdateETH reads the device address from the top-level
 * IPAddress. It passes ETH to GetRaw, which packs the three ETH addresses into a 12-byte block.
 * GetRequestVariableList wraps that block as an OctetString under one fixed identifier, and the
 * request goes out with a 3000 ms timeout. UnpackResponseVariableList extracts the first returned
 * OctetString, and CompareRaw returns true only if the device sent back exactly the bytes written.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Registered with the application container under the name PU730ETHBBBRemoter.
    /// </summary>
    [AppService(Name = "PU730ETHBBBRemoter", Type = typeof(IPU730ETHBBBRemoter))]
    public class PU730ETHBBBRemoterImpl : IPU730ETHBBBRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IPU730ETHBBBRemoter 成员方法

        /// <summary>
        /// 修改网络端口
        /// </summary>
        /// <param name="param">网络端口信息</param>
        /// <returns>
        /// bool 是否成功
        /// </returns>
        public bool UpdateETH(JToken param)
        {
            log.Debug("修改网络端口...");

            bool result = false;

            while (true)
            {
                if (param == null)
                {
                    break;
                }

                //读取IP地址
                string ipAddress = param.Value<string>("IPAddress");
                // The top-level IPAddress is where the SET is sent. ETH.IPAddress, packed by
                // GetRaw, is the value written, and the two can differ.
                if (string.IsNullOrEmpty(ipAddress))
                {
                    break;
                }

                //尝试将IP地址字符串解析成System.Net.IPAddress
                IPAddress ipAddress0 = null;
                try
                {
                    ipAddress0 = IPAddress.Parse(ipAddress);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", new object[] { ipAddress });
                    break;
                }

                //获取原始数据
                JToken eth = param["ETH"];
                // A null here means ETH has no IP address or one of its fields is not a valid IPv4
                // address. Nothing is sent in that case.
                byte[] raw = GetRaw(eth);
                if (raw == null)
                {
                    break;
                }

                //获取请求类型和数据
                IList<Variable> requestVariableList = GetRequestVariableList(raw);

                //发送请求
                IList<Variable> responseVariableList = null;

                try
                {
                    // Any timeout or failed exchange in Messenger.Set throws and is caught,
                    // leaving result false.
                    responseVariableList = Messenger.Set(VersionCode.V2, new IPEndPoint(ipAddress0, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "网络端口修改失败");
                    break;
                }

                //从响应中获取原始数据
                byte[] raw0 = UnpackResponseVariableList(responseVariableList);

                //比较原始数据
                result = CompareRaw(raw, raw0);

                break;
            }

            log.Debug("修改完成");

            return result;
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// 从网络端口的数据中获取原始数据
        /// </summary>
        /// <param name="param">网络端口的数据</param>
        /// <returns>
        /// 原始数据
        /// </returns>
        private byte[] GetRaw(JToken param)
        {
            byte[] result = null;

            string ipAddress = null;
            string subNetMask = null;
            string gateway = null;

            if (param != null)
            {
                ipAddress = param.Value<string>("IPAddress");
                subNetMask = param.Value<string>("SubNetMask");
                gateway = param.Value<string>("Gateway");
            }

            if (string.IsNullOrEmpty(ipAddress))
            {
                log.Error("IP地址为空");
                return null;
            }

            if (string.IsNullOrEmpty(subNetMask))
            {
                subNetMask = "0.0.0.0";
            }

            if (string.IsNullOrEmpty(gateway))
            {
                gateway = "0.0.0.0";
            }

            // Single pass. Any parse failure or any address that is not 4 bytes long breaks out
            // with result still null.
            while (true)
            {
                //将IPv4地址解析成System.Net.IPAddress
                IPAddress ipAddress0 = null;
                try
                {
                    ipAddress0 = IPAddress.Parse(ipAddress);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "IP地址不合法: IPAddress: {0}", new object[] { ipAddress });
                    break;
                }

                //将子网掩码解析成System.Net.IPAddress
                IPAddress subNetMask0 = null;
                try
                {
                    subNetMask0 = IPAddress.Parse(subNetMask);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "子网掩码不合法: SubNetMask: {0}", new object[] { subNetMask });
                    break;
                }

                //将网关解析成System.Net.IPAddress
                IPAddress gateway0 = null;
                try
                {
                    gateway0 = IPAddress.Parse(gateway);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "网关不合法: Gateway: {0}", new object[] { gateway });
                    break;
                }

                // GetAddressBytes returns 4 bytes for IPv4 and 16 for IPv6. The length checks
                // below therefore reject IPv6 text, even though Parse accepts it.
                byte[] ipAddressByteArray = ipAddress0.GetAddressBytes();
                byte[] subNetMaskByteArray = subNetMask0.GetAddressBytes();
                byte[] gatewayByteArray = gateway0.GetAddressBytes();

                if (ipAddressByteArray == null)
                {
                    break;
                }

                if (ipAddressByteArray.Length != 4)
                {
                    break;
                }

                if (subNetMaskByteArray == null)
                {
                    break;
                }

                if (subNetMaskByteArray.Length != 4)
                {
                    break;
                }

                if (gatewayByteArray == null)
                {
                    break;
                }

                if (gatewayByteArray.Length != 4)
                {
                    break;
                }

                result = new byte[12];
                result[0] = ipAddressByteArray[0];
                result[1] = ipAddressByteArray[1];
                result[2] = ipAddressByteArray[2];
                result[3] = ipAddressByteArray[3];

                result[4] = subNetMaskByteArray[0];
                result[5] = subNetMaskByteArray[1];
                result[6] = subNetMaskByteArray[2];
                result[7] = subNetMaskByteArray[3];

                result[8] = gatewayByteArray[0];
                result[9] = gatewayByteArray[1];
                result[10] = gatewayByteArray[2];
                result[11] = gatewayByteArray[3];

                break;
            }

            return result;
        }

        /// <summary>
        /// 将请求的对象转化成变量列表
        /// </summary>
        /// <param name="param">原始数据</param>
        /// <returns>
        /// 变量列表
        /// </returns>
        private IList<Variable> GetRequestVariableList(byte[] param)
        {
            List<Variable> result = new List<Variable>();

            //将地址字符串装换成Lextm.SharpSnmpLib.ObjectIdentifier
            string identifierAddress = "1.3.6.1.4.1.99619.4.2.3.9";
            ObjectIdentifier identifier = new ObjectIdentifier(identifierAddress);
            OctetString raw = null;
            // The byte-array constructor wraps the 12 bytes as binary octets without any text
            // encoding.
            raw = new OctetString(param);

            //构建变量
            Variable variable = new Variable(identifier, raw);

            //配置数据
            result.Add(variable);

            return result;
        }

        /// <summary>
        /// 从响应的变量列表中解包获取原始数据
        /// </summary>
        /// <param name="param">响应的变量列表</param>
        /// <returns>
        /// 原始数据
        /// </returns>
        private byte[] UnpackResponseVariableList(IList<Variable> param)
        {
            byte[] result = null;

            // Any malformed reply makes this return null: a null or empty list, a null first
            // variable, null data, or a type other than OctetString.
            while (true)
            {
                if (param == null)
                {
                    break;
                }

                if (param.Count < 1)
                {
                    break;
                }

                Variable variable = param[0];
                if (variable == null)
                {
                    break;
                }

                ISnmpData data = variable.Data;
                if (data == null)
                {
                    break;
                }

                SnmpType responseDataType = data.TypeCode;
                if (responseDataType != SnmpType.OctetString)
                {
                    break;
                }

                OctetString responseData = data as OctetString;
                if (responseData == null)
                {
                    break;
                }

                // These are the octets carried in the reply, and CompareRaw checks them byte for
                // byte against what was sent.
                result = responseData.GetRaw();

                break;
            }

            return result;
        }

        /// <summary>
        /// 比较原始数据
        /// </summary>
        /// <param name="raw1">原始数据1</param>
        /// <param name="raw2">原始数据2</param>
        /// <returns>
        /// 是否相等
        /// </returns>
        private bool CompareRaw(byte[] raw1, byte[] raw2)
        {
            // Null and empty count as equal: (null, []) and ([], null) both give true. A non-empty
            // array compared with a null or empty one gives false.
            bool result = true;

            if (raw1 == null)
            {
                if (raw2 == null)
                {
                    result = true;
                }
                else
                {
                    if (raw2.Length < 1)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            else
            {
                if (raw1.Length < 1)
                {
                    if (raw2 == null)
                    {
                        result = true;
                    }
                    else
                    {
                        if (raw2.Length < 1)
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }
                else
                {
                    int raw1_length = raw1.Length;
                    // A null raw2 is treated as length 0, so the length test fails before raw2 is
                    // ever indexed. For example, a 12-byte request against a 4-byte reply gives
                    // false without entering the loop.
                    int raw2_length = raw2 == null ? 0 : raw2.Length;
                    if (raw1_length == raw2_length)
                    {
                        // The loop stops at the first differing byte. Result stays true only when
                        // every position matches.
                        for (int i = 0; i < raw1_length; i++)
                        {
                            byte b1 = raw1[i];
                            byte b2 = raw2[i];

                            if (b1 != b2)
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
