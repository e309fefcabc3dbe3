using System;

namespace ValriNia
{
    /// <summary>
    /// 扫描接口节点
    /// </summary>
    interface ITSIDN : IDisposable
    {
        /// <summary>
        /// ID字段
        /// </summary>
        string Id { get; set; }
        /// <summary>
        /// 名称字段
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// 值字段
        /// </summary>
        string Value { get; set; }
    }
}
