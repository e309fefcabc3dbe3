namespace ValriNia
{
    /// <summary>
    /// TDNF
    /// </summary>
    public interface ITDNF
    {
        /// <summary>
        /// 設備類型列表
        /// </summary>
        ITDT[] DeviceTypeList { get; set; }
    }
}
