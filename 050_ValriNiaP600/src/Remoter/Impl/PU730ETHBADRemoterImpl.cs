/*
 * Reads only the subnet mask of a remote device with one SNMP v1 GET and returns it as JSON
 * {Error, SubNetMask}. GetSubNetMask checks the target address and queries UDP port 161 with a
 * 3000 ms timeout. It accepts the reply only if its first variable carries the requested OID and
 * an SNMP IpAddress value of exactly 4 bytes. Every rejected step logs its own message and jumps
 * to the shared Exit label, which emits both keys on every path.
 */
using System;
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
    /// Marked obsolete; PU730ETHBABRemoterImpl.GetETH returns the mask together with the address
    /// and gateway from a single request.
    /// </summary>
    [Obsolete]
    public class PU730ETHBADRemoterImpl : IPU730ETHBADRemoter
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger(); // 日志

        /// <summary>
        /// Error begins true and is cleared only after the mask bytes convert. Any null or empty
        /// param, parse failure, timeout or rejected reply therefore yields {Error: true,
        /// SubNetMask: null}.
        /// </summary>
        public JToken GetSubNetMask(string param)
        {
            log.Debug("获取子网掩码...");
            // 默认参数
            var retSign = true; // 远程调用应答的标记
            var submask = (string)null; // 子网掩码
            // Remoter参数
            // 需要判断是否是合法的IP地址
            if (String.IsNullOrEmpty(param)) { goto Exit; }
            IPAddress ipaddress = null;
            try
            {
                ipaddress = IPAddress.Parse(param);
            }
            catch (Exception e)
            {
                log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param);
                goto Exit;
            }
            //---------- 创建Snmp请求 ---------------------------------------------------
            // 创建请求变量值
            var requestOIDStr = "1.3.6.1.4.1.99619.4.2.3.4"; // 子网掩码获取的SNMP方法
            var requestObjectIdentifier = new ObjectIdentifier(requestOIDStr);
            var requestVariable = new Variable(requestObjectIdentifier);
            // 创建请求变量值列表
            var requestVariableList = (IList<Variable>)new List<Variable>(new Variable[] { requestVariable });
            //---------- Snmp操作流程 ---------------------------------------------------
            // 发送Snmp请求并等待响应
            IList<Variable> responseVariableList = null;
            try
            {
                responseVariableList = Messenger.Get(VersionCode.V1, new IPEndPoint(ipaddress, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
            }
            catch (Exception e)
            {
                log.Error(e, "子网掩码获取失败");
                goto Exit;
            }
            //---------- 解析响应 -------------------------------------------------------
            // 解析响应值列表到结果对象
            if (responseVariableList == null) { log.Error("子网掩码获取失败1"); goto Exit; }
            if (responseVariableList.Count < 1) { log.Error("子网掩码获取失败2"); goto Exit; }
            var variable = responseVariableList[0];
            if (variable == null) { log.Error("子网掩码获取失败3"); goto Exit; }
            var responseMethodObj = variable.Id;
            if (responseMethodObj == null) { log.Error("无法获取响应的请求方法"); goto Exit; }
            var responseOIDStr = responseMethodObj.ToString();
            if (String.IsNullOrEmpty(responseOIDStr)) { log.Error("无法获取响应方法的字符串"); goto Exit; }
            // The reply's OID text must match the request string exactly; otherwise both are
            // logged and the reply is dropped.
            if (responseOIDStr != requestOIDStr) { log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", requestOIDStr, responseOIDStr); goto Exit; }
            // Error stays set until the value has been read from the data.
            var data = variable.Data;
            if (data == null) { log.Error("无法获取响应数据"); goto Exit; }
            // The mask is read as an SNMP IpAddress value; any other data type gives a null array
            // and ends the call.
            var responseDataByteArray = data is IP ? ((IP)data).GetRaw() : null;
            if (responseDataByteArray == null) { log.Error("无法获取响应数据字节数组"); goto Exit; }
            var ResponseDataByteArrayLength = responseDataByteArray.Length;
            // Logs the raw bytes before the length is checked, so replies of the wrong size can
            // still be inspected. A mask of 255,255,255,0 logs as "ResponseDataByteArray: [255,
            // 255, 255, 0]".
            var strboj = new StringBuilder("ResponseDataByteArray: [");
            if (ResponseDataByteArrayLength > 0)
            {
                for (int i=0; i<ResponseDataByteArrayLength; i++)
                {
                    if (i > 0) { strboj.Append(", "); }
                    strboj.Append(responseDataByteArray[i].ToString());
                }
            }
            strboj.Append("]");
            log.Debug(strboj.ToString());
            if (ResponseDataByteArrayLength != 4) { log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}", ResponseDataByteArrayLength); goto Exit; }
            var SubNetMaskByteArray = new byte[4]{ responseDataByteArray[0], responseDataByteArray[1], responseDataByteArray[2], responseDataByteArray[3]};
            IPAddress SubNetMask = null;
            try
            {
                SubNetMask = new IPAddress(SubNetMaskByteArray);
            }
            catch (Exception e)
            {
                log.Error(e, "无法将字节数组转化为子网掩码: SubNetMaskByteArray: [{0}, {1}, {2}, {4}]", SubNetMaskByteArray[0], SubNetMaskByteArray[1], SubNetMaskByteArray[2], SubNetMaskByteArray[3]);
                goto Exit;
            }
            retSign = false;
            submask = SubNetMask.ToString();
        Exit:
            JToken ret = new JObject(
                new JProperty("Error", retSign),
                new JProperty("SubNetMask", submask)
            );
            log.Debug("获取完成");
            return ret;
        }
    }
}
