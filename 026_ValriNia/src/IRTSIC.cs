using Newtonsoft.Json.Linq;
using System;

namespace ValriNia
{
    /// <summary>
    /// 真实扫描接口控制器
    /// </summary>
    public interface IRTSIC : IDisposable
    {
        /// <summary>
        /// 更新真实扫描接口列表
        /// </summary>
        /// <param name="scanType">扫描类型</param>
        /// <param name="vtsiJArray">真实扫描接口列表</param>
        void UpdateRTSIList(string scanType, JArray vtsiJArray);
        /// <summary>
        /// 获取虚拟扫描接口（映射接口）
        /// </summary>
        /// <param name="param">参数（扫描类型：ScanType，虚拟扫描接口：ScanInterface，扫描协议：ScanProtocol）</param>
        /// <returns>虚拟扫描接口</returns>
        string GetVTSI(JToken param);
    }
}
