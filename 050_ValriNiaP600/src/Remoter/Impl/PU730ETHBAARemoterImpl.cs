/*
 * Reads a remote device's MAC address over SNMP v1 and returns it as a JSON object with Error and
 * MACAddress fields. GetMACAddress checks the target IP string and builds a one-variable request
 * with GetRequestVariableList. It sends the request to UDP port 161 with the configured community
 * and a 3000 ms timeout. It then hands the reply to UnpackResponseVariableList, which turns the
 * first value's octet string into text. Every failure jumps to the shared Exit label, so the same
 * two-key JSON shape is returned on every path.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq; // JSON对象
using Mimevan.Tools.Bus.Local; // 应用服务标记
using Lextm.SharpSnmpLib; // Snmp成员和值
using Lextm.SharpSnmpLib.Messaging; // Snmp请求与响应

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Registered under the name PU730ETHBAARemoter, which is the name PU730ETHBAFRemoterImpl uses
    /// to reach this class for its MAC step.
    /// </summary>
    [AppService(Name = "PU730ETHBAARemoter", Type = typeof(IPU730ETHBAARemoter))]
    public class PU730ETHBAARemoterImpl : IPU730ETHBAARemoter
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger(); // 日志

        /// <summary>
        /// Error starts true and is cleared only once Messenger.Get returns. A null or empty param,
        /// an unparsable address or a timeout therefore all yield {Error: true, MACAddress: null}.
        /// </summary>
        public JToken GetMACAddress(string param)
        {
            log.Debug("获取MAC地址...");
            // 默认参数
            var retSign = true; // 远程调用应答的标记
            var mac = (string)null; // MAC地址
            // Remoter参数
            // 需要判断是否是合法的IP地址
            if (String.IsNullOrEmpty(param)) { goto Exit; }
            IPAddress ip = null;
            try
            {
                ip = IPAddress.Parse(param);
            }
            catch (Exception e)
            {
                log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param);
                goto Exit;
            }
            var requestVariableList = GetRequestVariableList();
            IList<Variable> responseVariableList = null;
            try
            {
                responseVariableList = Messenger.Get(VersionCode.V1, new IPEndPoint(ip, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
            }
            catch (Exception e)
            {
                log.Error(e, "MAC地址获取失败");
                goto Exit;
            }
            // Error is cleared before parsing, so a reply whose first value is missing or is not
            // an octet string still reports Error false, with MACAddress null.
            retSign = false;
            mac = this.UnpackResponseVariableList(responseVariableList);
        Exit:
            JToken ret = new JObject(
                new JProperty("Error", retSign),
                new JProperty("MACAddress", mac)
            );
            log.Debug("获取完成");
            return ret;
        }

        /// <summary>
        /// 获取请求值列表
        /// </summary>
        /// <returns>请求值列表</returns>
        private IList<Variable> GetRequestVariableList()
        {
            var retList = (IList<Variable>)new List<Variable>();
            // 创建请求变量值
            var requestOIDStr = "1.3.6.1.4.1.99619.4.2.3.7"; // MAC地址获取的SNMP方法
            var requestObjectIdentifier = new ObjectIdentifier(requestOIDStr);
            var requestVariable = new Variable(requestObjectIdentifier);
            retList.Add(requestVariable);
            return retList;
        }
        /// <summary>
        /// 解析响应值列表
        /// </summary>
        /// <param name="param">响应值列表的参数</param>
        /// <return>MAC地址字符串的值。如果解析失败, 则返回null</return>
        private string UnpackResponseVariableList(IList<Variable> param)
        {
            var retStr = (string)null;
            if (param == null) { goto Exit; }
            if (param.Count < 1) { goto Exit; }
            var variable = param[0];
            if (variable == null) { goto Exit; }
            var data = variable.Data;
            if (data == null) { goto Exit; }
            if (data.TypeCode != SnmpType.OctetString) { goto Exit; }
            var octetString = data as OctetString;
            if (octetString == null) { goto Exit; }
            // The octet bytes are decoded as UTF-8 text and returned as they are, with no
            // reformatting into a MAC pattern.
            retStr = octetString.ToString(Encoding.UTF8);
        Exit:
            return retStr;
        }
    }
}
