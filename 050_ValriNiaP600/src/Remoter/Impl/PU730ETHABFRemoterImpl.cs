/*
 * Forwards a network-settings change to the PU730ETHABBRemoter service and returns that service's
 * result. UpdateETH copies only IPAddress and ETH's IPAddress, SubNetMask and Gateway into a fresh
 * JObject, so any other keys in the caller's token are dropped. It then passes that copy to
 * ETHBService.UpdateETH.
 */
using System;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using NLog;
using Newtonsoft.Json.Linq;

using ValriNia.P600.Remoter;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// 恒温晶振、检定系统、型号为：PU730-ETH-A，
    /// 设备名称为：PU730-ETH-A 精密时间单位 产品条码号： 0822009、0822010、
    /// 设备的远程操作实现器
    /// 型号指向设备为“恒温晶振主机”
    /// 封闭程序修改网络端口
    /// 使用SNMP协议获取设备数据
    /// </summary>
    [AppService(
        Name = "PU730ETHABFRemoter"
        , Type = typeof(IPU730ETHABFRemoter)
        )]
    public class PU730ETHABFRemoterImpl : IPU730ETHABFRemoter
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        #region 依赖注入
        /// <summary>
        /// Names the service registered by PU730ETHABBRemoterImpl's AppService attribute. The field
        /// must be set before UpdateETH runs, because it is called without a null check.
        /// </summary>
        [AppResource("PU730ETHABBRemoter")]
        public IPU730ETHABBRemoter ETHBService;
        #endregion

        public bool UpdateETH(JToken param)
        {
            log.Debug("修改网络端口...");
            bool ans = false;
            // 远程设备（IP）
            string ip = param.Value<string>("IPAddress");
            // 设备自身网络配置
            string ip1 = null;
            string subnetMask1 = null;
            string gateway1 = null;
            JToken eth = param["ETH"];
            if (eth != null)
            {
                ip1 = eth.Value<string>("IPAddress");
                subnetMask1 = eth.Value<string>("SubNetMask");
                gateway1 = eth.Value<string>("Gateway");
            }
            // 复制原始数据
            JToken request = new JObject();
            request["IPAddress"] = ip;
            JToken eth1 = new JObject();
            // Keys missing from the input are copied as null values. The B remoter then rejects a
            // null IP address but turns a null mask or gateway into 0.0.0.0.
            eth1["IPAddress"] = ip1;
            eth1["SubNetMask"] = subnetMask1;
            eth1["Gateway"] = gateway1;
            request["ETH"] = eth1;
            // 修改IP地址、子网掩码、网关
            bool ret = ETHBService.UpdateETH(request);
            // 修改失败
            if (ret == false)
            {
                goto Finish;
            }
            // 修改成功
            ans = true;

            // 设置完成
        Finish:
            log.Debug("修改完成");

            return ans;
        }
    }
}
