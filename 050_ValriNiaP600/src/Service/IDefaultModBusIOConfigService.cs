namespace ValriNia.P600.Service
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Supplies default ModBus values that need no input: the device-side mapping plus the default,
    /// RTU and TCP protocols, each returned as its own token.
    /// </summary>
    public interface IDefaultModBusIOConfigService
    {
        #region 方法

        /// <summary>
        /// 查询MOdBus默认设备端映射
        /// </summary>
        /// <returns>MOdBus设备端映射</returns>
        JToken GetDefaultModBusIO();

        /// <summary>
        /// 查询MOdBus默认协议
        /// </summary>
        /// <returns>MOdBus默认协议</returns>
        JToken GetDefaultProtocol();

        /// <summary>
        /// 查询RTU默认协议
        /// </summary>
        /// <returns>RTU默认协议</returns>
        JToken GetDefaultRTUProtocol();

        /// <summary>
        /// 查询TCP默认协议
        /// </summary>
        /// <returns>TCP默认协议</returns>
        JToken GetDefaultTCPProtocol();

        #endregion
    }
}
