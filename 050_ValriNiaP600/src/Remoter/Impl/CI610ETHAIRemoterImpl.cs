/*
 * Reads the name of a remote device's network port over SNMP. GetName parses the address text and
 * builds a one-variable request for a fixed OID with GetRequestVariableList. It sends that request
 * as an SNMP v2c GET to port 161 and passes the reply to UnpackResponseVariableList, which decodes
 * the first variable's OCTET STRING as UTF-8. Parse and transport failures give {"Error": true,
 * "Name": null}. The service is exposed as the AppService CI610ETHAIRemoter, which the port
 * readers above inject.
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
    [AppService(Name = "CI610ETHAIRemoter", Type = typeof(ICI610ETHAIRemoter))]
    public class CI610ETHAIRemoterImpl : ICI610ETHAIRemoter
    {
        //=========================================================================

        // 日志输出对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        //=========================================================================

        // 内部业务: 应用工具: 获取网络端口名称
        /* 输入参数: String param
         *     IP地址
         * 返回参数: Json JToken
         *     获得标识 = true: 失败 / = false: 成功
         *     网络端口名称
         */
        public JToken GetName(String param)
        {
            log.Debug("获取网络端口名称...");
            Boolean isError = true;
            String uEthName = null;

            // 准备参数
            if (String.IsNullOrEmpty(param))
            {
                // Null or empty input returns Error = true without sending anything.
                goto Complete;
            }

            // 解析IP地址
            IPAddress ipAddress = null;
            try
            {
                ipAddress = IPAddress.Parse(param);
            }
            catch (Exception ex)
            {
                // An address such as "abc" that IPAddress.Parse rejects is logged and reported as
                // an error.
                log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", param);
                goto Complete;
            }

            // 准备请求包
            IList<Variable> reqVariables = GetRequestVariableList();

            // 发送请求
            IList<Variable> resVariables = null;
            try
            {
                // Sends an SNMP v2c GET to port 161 with the SNMPSettings community and a 3000 ms
                // timeout. A timeout or other exception is logged and gives Error = true.
                resVariables = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddress, 161), new OctetString(SNMPSettings.Community), reqVariables, 3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "网络端口名称获取失败");
                goto Complete;
            }

            // 解析响应包
            isError = false;
            uEthName = UnpackResponseVariableList(resVariables);

        Complete:
            // 打包返回值
            JToken result = new JObject();
            result["Error"] = isError;
            result["Name"] = uEthName;

            log.Debug("获取完成");

            return result;
        }
        //---------------------------

        // 内部业务: 应用工具: 获取请求参数列
        /* 输入参数: null
         * 返回参数: IList<Variable>
         */
        private IList<Variable> GetRequestVariableList()
        {
            // A new list is built on every call, holding only the name OID with no value set, as a
            // GET request needs.
            List<Variable> vbs = new List<Variable>();
            String oidString = "1.3.6.1.4.1.99619.3.2.1.1";
            ObjectIdentifier oid = new ObjectIdentifier(oidString);
            Variable vb = new Variable(oid);
            vbs.Add(vb);

            return vbs;
        }

        // 内部业务: 应用工具: 解析相应参数列
        /* 输入参数: IList<Variable> param
         *     响应参数列
         * 返回参数: String
         */
        private String UnpackResponseVariableList(IList<Variable> param)
        {
            String result = null;

            // Each check below returns null instead of throwing, covering a null list, an empty
            // list, a null first variable and missing data.
            if (param == null)
            {
                goto Complete;
            }

            Variable vb = null;

            if (param.Count < 1)
            {
                goto Complete;
            }

            vb = param[0];
            if (vb == null)
            {
                goto Complete;
            }

            ISnmpData d = vb.Data;
            if (d == null)
            {
                goto Complete;
            }

            // Only an OCTET STRING is decoded. Other types, such as an integer or a no-such-object
            // marker, give null.
            SnmpType dType = d.TypeCode;
            if (dType != SnmpType.OctetString)
            {
                goto Complete;
            }

            OctetString dOctetString = d as OctetString;
            if (dOctetString == null)
            {
                goto Complete;
            }

            // The octets are decoded as UTF-8; for example, bytes 65 66 give "AB".
            result = dOctetString.ToString(Encoding.UTF8);

        Complete:
            return result;
        }
    }
}
