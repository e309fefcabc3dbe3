namespace ValriNia
{
    /// <summary>
    /// 虚拟扫描接口
    /// </summary>
    public interface IVTSI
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
        /// 子扫描接口
        /// </summary>
        IRTSI[] ScanInterfaceList { get; set; }
    }
}
