/*
 * Combines three remoters into one device query. GetETH asks ETHHService for the port name,
 * ETHBService for the address, mask and gateway, and ETHAService for the MAC address, in that
 * order. It returns all six fields with one Error flag. A null reply, or a reply whose Error is
 * true, stops the sequence at that step.
 */
using System;
using Newtonsoft.Json.Linq; // JSON对象
using Mimevan.Tools.Bus.Local; // 应用服务标记
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU730ETHBAFRemoter", Type = typeof(IPU730ETHBAFRemoter))]
    public class PU730ETHBAFRemoterImpl : IPU730ETHBAFRemoter
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger(); // 日志

        /// <summary>
        /// The first two names match the AppService names on PU730ETHBAARemoterImpl and
        /// PU730ETHBABRemoterImpl. All three fields must be set before GetETH runs, since it calls
        /// them without null checks.
        /// </summary>
        [AppResource("PU730ETHBAARemoter")]
        public IPU730ETHBAARemoter ETHAService;
        [AppResource("PU730ETHBABRemoter")]
        public IPU730ETHBABRemoter ETHBService;
        [AppResource("PU730ETHBAHRemoter")]
        public IPU730ETHBAHRemoter ETHHService;

        public JToken GetETH(string param)
        {
            log.Debug("获取网络端口...");
            // 默认参数
            var retSign = true; // 远程调用应答的标记
            var name = (string)null; // 网络名称
            var ip = (string)null; // IP地址
            var mask = (string)null; // 子网掩码
            var gateway = (string)null; // 网关
            var mac = (string)null; // MAC地址
            // Remoter参数
            var nameInfo = ETHHService.GetName(param);
            if (nameInfo == null) { goto Exit; }
            var nameSign = nameInfo.Value<Boolean>("Error");
            if (nameSign) { goto Exit; }
            name = nameInfo.Value<string>("Name");
            var ethInfo = ETHBService.GetETH(param);
            if (ethInfo == null) { goto Exit; }
            var ethSign = ethInfo.Value<Boolean>("Error");
            if (ethSign) { goto Exit; }
            ip = ethInfo.Value<string>("IPAddress");
            mask = ethInfo.Value<string>("SubNetMask");
            gateway = ethInfo.Value<string>("Gateway");
            var macInfo = ETHAService.GetMACAddress(param);
            if (macInfo == null) { goto Exit; }
            var macSign = macInfo.Value<Boolean>("Error");
            if (macSign) { goto Exit; }
            retSign = false;
            mac = macInfo.Value<string>("MACAddress");
        // Fields gathered before a failed step are kept. A MAC failure, for example, still returns
        // Name, IPAddress, SubNetMask and Gateway, with Error true.
        Exit:
            JToken ret = new JObject(
                new JProperty("Error", retSign),
                new JProperty("Name", name),
                new JProperty("IPAddress", ip),
                new JProperty("SubNetMask", mask),
                new JProperty("Gateway", gateway),
                new JProperty("MACAddress", mac)
            );
            log.Debug("获取完成");
            return ret;
        }
    }
}
