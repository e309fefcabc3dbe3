namespace ValriNia
{
    /// <summary>
    /// 真实扫描接口
    /// </summary>
    public interface IRTSI
    {
        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        string Value { get; set; }
        /// <summary>
        /// 扫描类型
        /// </summary>
        string ScanType { get; set; }
        /// <summary>
        /// 扫描协议
        /// </summary>
        string ScanProtocol { get; set; }
    }
}
