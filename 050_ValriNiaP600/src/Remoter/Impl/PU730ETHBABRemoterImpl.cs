/*
 * Reads a remote device's IPv4 address, subnet mask and gateway in one SNMP v1 GET and returns
 * them as JSON strings alongside an Error flag. GetETH checks the target address and requests the
 * single variable built by GetRequestVariableList from UDP port 161, with a 3000 ms timeout. It
 * passes the reply to UnpackResponseVariableList, which expects one 12-byte octet string and
 * slices it into three 4-byte IPv4 values in the order address, mask, gateway. Any failure leaves
 * the unset fields null in the returned object.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq; // JSON对象
using Mimevan.Tools.Bus.Local; // 应用服务标记
using Lextm.SharpSnmpLib; // Snmp成员和值
using Lextm.SharpSnmpLib.Messaging; // Snmp请求与响应

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU730ETHBABRemoter", Type = typeof(IPU730ETHBABRemoter))]
    public class PU730ETHBABRemoterImpl : IPU730ETHBABRemoter
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger(); // 日志

        /// <summary>
        /// Error starts true and is cleared right after Messenger.Get returns, so Error false only
        /// means the device answered. A reply that fails unpacking still gives Error false, with
        /// all three fields null.
        /// </summary>
        public JToken GetETH(string param)
        {
            log.Debug("获取网络端口...");
            // 默认参数
            var retSign = true; // 远程调用应答的标记
            var ip = (string)null; // IP地址
            var submask = (string)null; // 子网掩码
            var gateway = (string)null; // 网关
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
            var requestVariableList = GetRequestVariableList();
            IList<Variable> responseVariableList = null;
            try
            {
                // Port 161 is the standard SNMP agent port. A timeout or network error throws and
                // is caught here, leaving Error true.
                responseVariableList = Messenger.Get(VersionCode.V1, new IPEndPoint(ipaddress, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
            }
            catch (Exception e)
            {
                log.Error(e, "网络端口获取失败");
                goto Exit;
            }
            retSign = false;
            var jobj = UnpackResponseVariableList(responseVariableList);
            if (jobj == null) { goto Exit; }
            ip = jobj.Value<string>("IPAddress");
            submask = jobj.Value<string>("SubNetMask");
            gateway = jobj.Value<string>("Gateway");
        Exit:
            JToken ret = new JObject(
                new JProperty("Error", retSign),
                new JProperty("IPAddress", ip),
                new JProperty("SubNetMask", submask),
                new JProperty("Gateway", gateway)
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
            // A fresh list per call holds one variable with only its OID set; the value comes back
            // in the agent's reply.
            var retList = (IList<Variable>)new List<Variable>();
            // 创建请求变量值
            var requestOIDStr = "1.3.6.1.4.1.99619.4.2.3.9"; // 网络参数获取的SNMP方法
            var requestObjectIdentifier = new ObjectIdentifier(requestOIDStr);
            var requestVariable = new Variable(requestObjectIdentifier);
            retList.Add(requestVariable);
            return retList;
        }
        /// <summary>
        /// 解析响应值列表
        /// </summary>
        /// <param name="param">响应值列表的参数</param>
        /// <return>IP地址、子网掩码和网关的对象。如果解析失败, 则返回null</return>
        private JToken UnpackResponseVariableList(IList<Variable> param)
        {
            JToken ret = null;
            if (param == null) { goto Exit; }
            if (param.Count < 1) { goto Exit; }
            var variable = param[0];
            if (variable == null) { goto Exit; }
            var data = variable.Data;
            if (data == null) { goto Exit; }
            if (data.TypeCode != SnmpType.OctetString) { goto Exit; }
            var octetString = data as OctetString;
            if (octetString == null) { goto Exit; }
            var bytes = octetString.GetRaw();
            if (bytes == null) { goto Exit; }
            var length = bytes.Length;
            if (length != 12) { goto Exit; }
            var IPAddressByteArray = new byte[4]{ bytes[0], bytes[1], bytes[2], bytes[3]};
            var SubNetMaskByteArray = new byte[4]{ bytes[4], bytes[5], bytes[6], bytes[7]};
            var GatewayByteArray = new byte[4]{ bytes[8], bytes[9], bytes[10], bytes[11]};
            IPAddress IPAddr = null;
            try
            {
                // A 4-byte array yields an IPv4 address, and the ToString calls below render it in
                // dotted-decimal form.
                IPAddr = new IPAddress(IPAddressByteArray);
            }
            catch (Exception e)
            {
                log.Error(e, "无法将字节数组转化为IP地址: IPAddressByteArray: [{0}, {1}, {2}, {4}]", IPAddressByteArray[0], IPAddressByteArray[1], IPAddressByteArray[2], IPAddressByteArray[3]);
                goto Exit;
            }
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
            IPAddress Gateway = null;
            try
            {
                Gateway = new IPAddress(GatewayByteArray);
            }
            catch (Exception e)
            {
                log.Error(e, "无法将字节数组转化为网关: GatewayByteArray: [{0}, {1}, {2}, {4}]", GatewayByteArray[0], GatewayByteArray[1], GatewayByteArray[2], GatewayByteArray[3]);
                goto Exit;
            }
            var ip = IPAddr.ToString();
            var submask = SubNetMask.ToString();
            var gateway =Gateway.ToString();
            // These keys match the ones GetETH reads back, so renaming one here requires the same
            // change there.
            ret = new JObject(
                new JProperty("IPAddress", ip),
                new JProperty("SubNetMask", submask),
                new JProperty("Gateway", gateway)
            );
        Exit:
            return ret;
        }
    }
}
