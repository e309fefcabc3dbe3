/*
 * Writes a device's IP address, subnet mask and gateway in one SNMP v2c Set and confirms the write
 * by comparing what the device echoes. UpdateETH parses the target address, and GetRaw packs the
 * three new settings into a 12-byte block. GetRequestVariableList wraps that block as an
 * OctetString under one OID. After the Set, UnpackResponseVariableList pulls the raw bytes from
 * the reply and CompareRaw checks them against the bytes sent. The method returns true only when
 * the two match.
 */
using System;
using System.Collections.Generic;
using System.Net;

using NLog;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;


namespace ValriNia.P600.Remoter.Impl
{
    /**
     * PU620以太网B区B组远程操控服务实现类.
     */
    [AppService(Name="PU620ETHBBBRemoter", Type=typeof(IPU620ETHBBBRemoter))]
    public class PU620ETHBBBRemoterImpl : IPU620ETHBBBRemoter
    {
        ///////////////////////////////////////////////////////////////////////////////////////////////////
        // 静态属性

        //Logger
        private static Logger log = LogManager.GetCurrentClassLogger();


        ///////////////////////////////////////////////////////////////////////////////////////////////////
        // 方法

        /**
         * 修改网络端口.
         * 
         * @param param JObject[IPAddress,ETH[IPAddress,SubNetMask,Gateway]]
         * @return 问题描述
         */
        public bool UpdateETH(JToken param)
        {
            // The flag starts false and is only ever set from CompareRaw, so every early exit
            // reports failure.
            log.Debug("修改网络端口...");

            //Error
            bool e = false;

            //Param
            if (param != null)
            {
                /////////////////////////////////////////////////////////////////////////
                //STEP 1: Parse IPAddress
                string directIPAddress = param.Value<string>("IPAddress");
                // The top-level IPAddress selects which device to contact, while the settings to
                // write live under ETH.
                if (string.IsNullOrEmpty(directIPAddress)) goto E2;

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
                //STEP 2: Fetch data
                JToken ethData = param["ETH"];

                //Request
                byte[] requestRaw = this.GetRaw(ethData);
                // GetRaw returns null only when one of the three settings fails to parse. A null
                // or missing ETH object still produces twelve zero bytes, and that block is sent.
                if (requestRaw == null) goto E2;
                IList<Variable> requestVariableList = this.GetRequestVariableList(requestRaw);


                /////////////////////////////////////////////////////////////////////////
                //STEP 4: Response variables
                IList<Variable> responseVariableList = null;
                // The Set waits up to 3000 ms. Messenger.Set throws on a timeout or an SNMP error
                // status, and the method reports false.
                try
                {
                    responseVariableList = Messenger.Set(VersionCode.V2, new IPEndPoint(ipAddress, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "网络端口修改失败");
                    goto E2;
                }


                /////////////////////////////////////////////////////////////////////////
                //Response
                byte[] responseRaw = this.UnpackResponseVariableList(responseVariableList);
                // A reply that is missing, empty or not an OctetString unpacks to null. Null never
                // matches the 12-byte request, so the result is false.
                e = this.CompareRaw(requestRaw, responseRaw);
            //Label
            E2:;
            }

            log.Debug("修改完成");
            return e;
        }

        /**
         * 获取请求数据原始字节数组.
         *
         * @param param 以太网网络端口对象[IPAddress,SubNetMask,Gateway]
         * @return 问题描述
         */
        private byte[] GetRaw(JToken param)
        {
            //数据存储
            byte[] result = new byte[12];

            //Data
            string ipAddressString = null;
            string subNetMaskString = null;
            string gatewayString = null;
            if (param != null)
            {
                ipAddressString = param.Value<string>("IPAddress");
                subNetMaskString = param.Value<string>("SubNetMask");
                gatewayString = param.Value<string>("Gateway");
            }
            if (String.IsNullOrEmpty(ipAddressString))
            {
                ipAddressString = "0.0.0.0";
            }
            if (String.IsNullOrEmpty(subNetMaskString))
            {
                subNetMaskString = "0.0.0.0";
            }
            if (String.IsNullOrEmpty(gatewayString))
            {
                gatewayString = "0.0.0.0";
            }

            //Parse IPAddress
            IPAddress ipAddress = null;
            try
            {
                // IPAddress.Parse accepts short forms, so 10.1 becomes 10.0.0.1. Malformed text
                // stops UpdateETH before any network traffic.
                ipAddress = IPAddress.Parse(ipAddressString);
            }
            catch (Exception ex)
            {
                log.Error(ex, "IP地址不合法: IPAddress: {0}", ipAddressString);
                return null;
            }

            //Parse SubNetMask
            IPAddress subNetMask = null;
            try
            {
                subNetMask = IPAddress.Parse(subNetMaskString);
            }
            catch (Exception ex)
            {
                log.Error(ex, "子网掩码不合法: SubNetMask: {0}", subNetMaskString);
                return null;
            }
            //Parse Gateway
            IPAddress gateway = null;
            try
            {
                gateway = IPAddress.Parse(gatewayString);
            }
            catch (Exception ex)
            {
                log.Error(ex, "网关不合法: Gateway: {0}", gatewayString);
                return null;
            }

            //IP地址
            byte[] ipAddresses = ipAddress.GetAddressBytes();
            byte[] subNetMasks = subNetMask.GetAddressBytes();
            byte[] gateways = gateway.GetAddressBytes();
            // Copying starts only after all three values have parsed and checked out. A parse
            // failure returns null; any failed check below leaves all 12 bytes zero, and that
            // array is still returned.
            if (ipAddresses == null) goto E2;
            // IPv6 text parses successfully but gives 16 bytes, so it fails this length test.
            if (ipAddresses.Length != 4) goto E2;
            if (subNetMasks == null) goto E2;
            if (subNetMasks.Length != 4) goto E2;
            if (gateways == null) goto E2;
            if (gateways.Length != 4) goto E2;
            result[0] = ipAddresses[0];
            result[1] = ipAddresses[1];
            result[2] = ipAddresses[2];
            result[3] = ipAddresses[3];
            result[4] = subNetMasks[0];
            result[5] = subNetMasks[1];
            result[6] = subNetMasks[2];
            result[7] = subNetMasks[3];
            result[8] = gateways[0];
            result[9] = gateways[1];
            result[10] = gateways[2];
            result[11] = gateways[3];
        //Label
        E2:;

            //返回结果
            return result;
        }

        /**
         * 获取请求数据列表.
         *
         * @param param 网络端口数据的原始字节数组
         * @return 问题描述
         */
        private IList<Variable> GetRequestVariableList(byte[] param)
        {
            List<Variable> requestVariableList = new List<Variable>(); //存储要查询的MIB变量列表。


            //.1.3.6.1.4.1: OID 节点表示 Private Enterprise, 只有厂商才能增加
            //99619       : VID 厂商ID
            //对应为 1.3.6.1.4.1.99619.x.x.x.x
            String responseMethod = "1.3.6.1.4.1.99619.2.2.3.9";
            String responseMethodOid = responseMethod;
            ObjectIdentifier responseMethodOidObj = new ObjectIdentifier(responseMethodOid);
            OctetString requestValue = null;
            // The whole block travels as a single OctetString. Byte positions are the only thing
            // that tells the three settings apart, so GetRaw's layout defines the value's meaning.
            requestValue = new OctetString(param);


            Variable requestData = new Variable(responseMethodOidObj, requestValue);
            requestVariableList.Add(requestData);


            //返回结果
            return requestVariableList;
        }

        /**
         * 解包响应网络端口数据列表.
         *
         * @param param 响应网络端口数据列表
         * @return 问题描述
         */
        private byte[] UnpackResponseVariableList(IList<Variable> param)
        {
            // Returns the raw bytes of the first reply variable only when it is an OctetString.
            // Any missing piece along the way leaves the result null.
            byte[] result = null;

            //param
            if (param != null)
            {
                //Fetch
                if (param.Count > 0)
                {
                    Variable responseData = param[0];
                    if (responseData != null)
                    {
                        ISnmpData responseValue = responseData.Data;
                        if (responseValue != null)
                        {
                            SnmpType responseType = responseValue.TypeCode;
                            // A reply of another SNMP type, such as NoSuchObject, is treated like
                            // no reply at all.
                            if (responseType == SnmpType.OctetString)
                            {
                                OctetString responseValueObject = responseValue as OctetString;
                                if (responseValueObject != null)
                                {
                                    result = responseValueObject.GetRaw();
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /**
         * 比较数据.
         *
         * @param raw1 源数据
         * @param raw2 目标数据
         * @return 比较结果
         */
        private bool CompareRaw(byte[] raw1, byte[] raw2)
        {
            // Null and zero-length arrays count as equal to each other. Otherwise arrays match
            // only when they have the same length and identical bytes. For example, null vs empty
            // gives true, [1,2] vs [1,2] gives true, and [1,2] vs [1,2,3] or [1,2] vs null gives
            // false.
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
                    int raw1Length = raw1.Length;
                    // A null second array is given length 0, so a non-empty first array fails the
                    // length test before any indexing happens.
                    int raw2Length = raw2 == null ? 0 : raw2.Length;
                    if (raw1Length != raw2Length)
                    {
                        result = false;
                    }
                    else
                    {
                        // The loop stops at the first differing byte. Indexing raw2 cannot run
                        // past its end because the lengths already match.
                        for (int x = 0; x < raw1Length; x += 1)
                        {
                            byte raw1Byte = raw1[x];
                            byte raw2Byte = raw2[x];
                            if (raw1Byte != raw2Byte)
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
