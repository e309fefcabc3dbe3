namespace TorvoLin.P600.DCP
{
    /// <summary>
    /// DCP数据类型接口
    /// </summary>
    public interface IDCPType
    {
        #region 属性

        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 数据长度
        /// </summary>
        int Length { get; set; }

        #endregion
    }
}
