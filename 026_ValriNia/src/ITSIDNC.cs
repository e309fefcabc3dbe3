using Newtonsoft.Json.Linq;
using System;

namespace ValriNia
{
    /// <summary>
    /// 扫描接口节点控制器
    /// </summary>
    public interface ITSIDNC : IDisposable
    {
        /// <summary>
        /// 更新扫描接口节点列表
        /// </summary>
        /// <param name="scanType">扫描类型</param>
        /// <param name="vtsiJArray">扫描接口节点列表</param>
        void UpdateTSIDNList(string scanType, JArray vtsiJArray);
        /// <summary>
        /// 获取值
        /// </summary>
        /// <param name="param">参数（扫描类型：ScanType，数据标识：TSIDNid）</param>
        /// <returns>值</returns>
        string GetTSIDN(JToken param);
        /// <summary>
        /// 获取虚拟扫描接口（映射接口）
        /// </summary>
        /// <param name="param">参数（扫描类型：ScanType，虚拟扫描接口：ScanInterface，扫描协议：ScanProtocol）</param>
        /// <returns>虚拟扫描接口</returns>
        string GetVTSI(JToken param);
    }
}
