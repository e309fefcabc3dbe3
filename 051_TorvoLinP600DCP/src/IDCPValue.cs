namespace TorvoLin.P600.DCP
{
    /// <summary>
    /// DCP数据接口
    /// </summary>
    public interface IDCPValue : IDCPType, IDCPCopy
    {
        #region 属性
        /// <summary>
        /// 数据字节数组
        /// </summary>
        byte[] Bytes { get; set; }

        #endregion


    }
}
