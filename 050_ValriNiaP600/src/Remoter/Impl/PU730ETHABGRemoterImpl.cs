using System;
using Newtonsoft.Json.Linq; // JSON对象

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Applies one network change as three separate service calls: gateway, then subnet mask, then
    /// IP address. Every call carries the unit's current address in "IPAddress" so that the unit
    /// can be reached, and the new value under "ETH".
    /// </summary>
    [Obsolete]
    public class PU730ETHABGRemoterImpl: IPU730ETHABGRemoter
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger(); // 日志

        public IPU730ETHABCRemoter ETHCService; // 网络IP地址服务
        public IPU730ETHABDRemoter ETHDService; // 网络子网掩码服务
        public IPU730ETHABERemoter ETHEService; // 网络网关服务

        /// <summary>
        /// 设置网络
        /// </summary>
        /// <param name="param">
        /// 设置参数: 
        /// JSON: { "Name": "ETH名称", "IPAddress": "IP地址", "ETH": {"IPAddress": "IP地址", "SubNetMask": "子网掩码", "Gateway": "网关"} }
        /// JSON: { "Name": "ETH名称", "IPAddress": "IP地址", "ETH": {"IPAddress": "IP地址", "SubNetMask": "子网掩码"} }
        /// JSON: { "Name": "ETH名称", "IPAddress": "IP地址", "ETH": {"IPAddress": "IP地址", "Gateway": "网关"} }
        /// JSON: { "Name": "ETH名称", "IPAddress": "IP地址", "ETH": {"SubNetMask": "子网掩码", "Gateway": "网关"} }
        /// JSON: { "Name": "ETH名称", "IPAddress": "IP地址", "ETH": {"IPAddress": "IP地址"} }
        /// JSON: { "Name": "ETH名称", "IPAddress": "IP地址", "ETH": {"SubNetMask": "子网掩码"} }
        /// JSON: { "Name": "ETH名称", "IPAddress": "IP地址", "ETH": {"Gateway": "网关"} }
        /// </param>
        /// <returns>是否成功的布尔型</returns>
        public bool UpdateETH(JToken param)
        {
            log.Debug("修改网络端口...");
            // 默认参数
            var retSign = false; // 返回标记
            // Remoter参数
            // 变更的网络IP地址
            var changedETHIPAddress = param.Value<string>("IPAddress"); // 变更的网络IP地址
            // 变更的网络参数
            var changedSubNetMask = (string)null; // 变更的子网掩码
            var changedIPAddress = (string)null; // 变更的IP地址
            var changedGateway = (string)null; // 变更的网关
            var changedETH = param["ETH"];
            // When "ETH" is missing, all three new values stay null, but all three update calls
            // are still made, each with a null value.
            if (changedETH != null)
            {
                changedIPAddress = changedETH.Value<string>("IPAddress");
                changedSubNetMask = changedETH.Value<string>("SubNetMask");
                changedGateway = changedETH.Value<string>("Gateway");
            }
            // 修改网关
            // ETH: {"Gateway": "网关"}
            var gatewayETH = new JObject(new JProperty("Gateway", changedGateway));
            // 设备: {"IPAddress": "网络IP地址", "ETH": {"Gateway": "网关"}}
            var gatewayObj = new JObject();
            // This is the address the unit has before any change, not the new IP address.
            gatewayObj.Add("IPAddress", changedETHIPAddress);
            gatewayObj.Add("ETH", gatewayETH);
            // 执行修改
            var gatewaySuccess = ETHEService.UpdateGateway(gatewayObj);
            // A failed step stops the sequence and returns false. Steps that already succeeded are
            // not undone, so a failed mask update leaves the new gateway in place.
            if (!gatewaySuccess) { return retSign; }
            // 修改子网掩码
            // ETH: {"SubNetMask": "子网掩码"}
            var subNetMaskETH = new JObject(new JProperty("SubNetMask", changedSubNetMask));
            // 设备: {"IPAddress": "网络IP地址", "ETH": {"SubNetMask": "子网掩码"}}
            var subNetMaskObj = new JObject();
            subNetMaskObj.Add("IPAddress", changedETHIPAddress);
            subNetMaskObj.Add("ETH", subNetMaskETH);
            // 执行修改
            var subNetMaskSuccess = ETHDService.UpdateSubNetMask(subNetMaskObj);
            if (!subNetMaskSuccess) { return retSign; }
            // 修改IP地址
            // ETH: {"IPAddress": "IP地址"}
            var ipAddressETH = new JObject(new JProperty("IPAddress", changedIPAddress));
            // 设备: {"IPAddress": "网络IP地址", "ETH": {"IPAddress": "IP地址"}}
            var ipAddressObj = new JObject();
            ipAddressObj.Add("IPAddress", changedETHIPAddress);
            ipAddressObj.Add("ETH", ipAddressETH);
            // 执行修改
            var ipAddressSuccess = ETHCService.UpdateIPAddress(ipAddressObj);
            // The IP address is changed last, so the gateway and mask calls run while the unit
            // still has the address held in changedETHIPAddress.
            if (!ipAddressSuccess) { return retSign; }
            retSign = true; // 返回标记
            log.Debug("修改完成");
            return retSign;
        }
    }
}
