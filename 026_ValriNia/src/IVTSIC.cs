using Newtonsoft.Json.Linq;
using System;

namespace ValriNia
{
    /// <summary>
    /// 虚拟扫描接口控制器
    /// </summary>
    public interface IVTSIC : IDisposable
    {
        /// <summary>
        /// 更新虚拟扫描接口列表
        /// </summary>
        /// <param name="scanType">扫描类型</param>
        /// <param name="vtsiJArray">虚拟扫描接口列表</param>
        void UpdateVTSIList(string scanType, JArray vtsiJArray);
        /// <summary>
        /// 获取实际扫描接口（映射接口）
        /// </summary>
        /// <param name="param">参数（扫描类型：ScanType，虚拟扫描接口：ScanInterface，扫描协议：ScanProtocol）</param>
        /// <returns>实际扫描接口</returns>
        string GetRTSI(JToken param);
        /// <summary>
        /// 获取实际扫描接口映射列表
        /// </summary>
        /// <param name="param">参数（扫描类型：ScanType，虚拟扫描接口：ScanInterface）</param>
        /// <returns>实际扫描接口映射列表</returns>
        JArray GetRTSIList(JToken param);
    }
}
