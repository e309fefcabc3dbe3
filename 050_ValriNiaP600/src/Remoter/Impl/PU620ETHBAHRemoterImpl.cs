/*
 * Reads a device's network-port name over SNMP. GetName parses the address string and sends a
 * one-variable v2c Get to UDP port 161 of that device. GetRequestVariableList builds the request
 * list, and UnpackResponseVariableList decodes the first returned variable as UTF-8 text. The
 * service name in the AppService attribute is the same name the group G class asks for in its
 * ETHHService field.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

using NLog;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;


namespace ValriNia.P600.Remoter.Impl
{
    /**
     * PU620以太网B区H组远程操控服务实现类接口.
     */
    [AppService(Name="PU620ETHBAHRemoter", Type=typeof(IPU620ETHBAHRemoter))]
    public class PU620ETHBAHRemoterImpl : IPU620ETHBAHRemoter
    {
        ///////////////////////////////////////////////////////////////////////////////////////////////////
        // 静态属性

        //Logger
        private static Logger log = LogManager.GetCurrentClassLogger();


        ///////////////////////////////////////////////////////////////////////////////////////////////////
        // 方法

        /**
         * 获取以太网B区H组网络端口名称.
         * 
         * @param param 远程设备的IP地址
         * @return JObject[Name]
         */
        public JToken GetName(string param)
        {
            // A null or empty address skips everything and returns Error true with Name null.
            log.Debug("获取网络端口名称...");

            //Error
            bool e = true;

            //ETH Name
            string ethName = null;

            //Param
            if (!String.IsNullOrEmpty(param))
            {
                /////////////////////////////////////////////////////////////////////////
                //STEP 1: Parse IPAddress
                IPAddress ipAddress = null;
                try
                {
                    // IPAddress.Parse throws on malformed text. The catch turns that into an Error
                    // result instead of letting the exception reach the caller.
                    ipAddress = IPAddress.Parse(param);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", param);
                    goto E2;
                }


                /////////////////////////////////////////////////////////////////////////
                //STEP 3: Request variables
                //.1.3.6.1.4.1: OID 节点表示 Private Enterprise, 只有厂商才能增加
                //99619       : VID 厂商ID
                //对应为 1.3.6.1.4.1.99619.x.x.x.x
                IList<Variable> requestVariableList = this.GetRequestVariableList();


                /////////////////////////////////////////////////////////////////////////
                //STEP 4: Response variables
                //调用SNMP通信
                IList<Variable> responseVariableList = null;
                // Timeouts, unreachable hosts and SNMP error statuses surface as exceptions from
                // Messenger.Get, and any of them ends the call with Error true.
                try
                {
                    //超时设定为3000ms
                    responseVariableList = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddress, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "网络端口名称获取失败");
                    goto E2;
                }


                /////////////////////////////////////////////////////////////////////////
                //Error
                e = false;


                /////////////////////////////////////////////////////////////////////////
                //STEP 5: Response unpack
                ethName = this.UnpackResponseVariableList(responseVariableList);
            //Label
            E2:;
            }

            //返回数据对象
            JObject result = new JObject();
            // Error is false whenever the Get returned without throwing. A reply that is not an
            // OctetString therefore still yields Error false, with Name null.
            result["Error"] = e;
            result["Name"] = ethName;

            log.Debug("获取完成");
            return result;
        }

        /**
         * 获取请求数据.
         *
         * @return ObjectIdentifer[问题描述]
         */
        private IList<Variable> GetRequestVariableList()
        {
            // Builds a single-variable list for OID 1.3.6.1.4.1.99619.2.2.3.1. The list is rebuilt
            // on every call, so nothing is shared between requests.
            List<Variable> requestVariableList = new List<Variable>(); //存储要查询的MIB变量列表。

            String responseMethod = "1.3.6.1.4.1.99619.2.2.3.1";
            ObjectIdentifier responseMethodOidObj = new ObjectIdentifier(responseMethod);
            Variable requestData = new Variable(responseMethodOidObj, null); //null表示设备后台不做任何的处理
            requestVariableList.Add(requestData);

            return requestVariableList;
        }

        /**
         * 解包响应数据.
         *
         * @param param 响应报文
         * @return 问题描述
         */
        private string UnpackResponseVariableList(IList<Variable> param)
        {
            //result
            string result = null;

            //param
            if (param != null)
            {
                //Fetch
                if (param.Count > 0)
                {
                    // Only the first variable is read, and any further variables in the reply are
                    // ignored.
                    Variable responseData = param[0];
                    if (responseData != null)
                    {
                        ISnmpData responseValue = responseData.Data;
                        if (responseValue != null)
                        {
                            // The value must be an OctetString. Any other SNMP type, such as
                            // NoSuchObject or an integer, leaves the result null.
                            SnmpType responseType = responseValue.TypeCode;
                            if (responseType == SnmpType.OctetString)
                            {
                                OctetString responseValueObject = responseValue as OctetString;
                                if (responseValueObject != null)
                                {
                                    // The raw bytes are decoded as UTF-8. For example, the bytes
                                    // 101, 116, 104, 48 become the text eth0.
                                    result = responseValueObject.ToString(Encoding.UTF8);
                                }
                            }
                        }
                    }
                }
            }

            // Null covers every failure here: a null list, an empty list, a null variable, missing
            // data or the wrong type.
            return result;
        }
        
    }
}
