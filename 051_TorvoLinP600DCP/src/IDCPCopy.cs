namespace TorvoLin.P600.DCP
{
    /// <summary>
    /// 值拷贝接口
    /// </summary>
    public interface IDCPCopy
    {
        /// <summary>
        /// 复制数据
        /// </summary>
        /// <param name="source">源数据</param>
        /// <param name="index">源数据起始调协</param>
        int CopyFrom(byte[] source, int index);

        /// <summary>
        /// 复制数据
        /// </summary>
        /// <param name="source">源数据</param>
        /// <param name="index">源数据起始调协</param>
        /// <param name="length">复制数据长度</param>
        void CopyFrom(byte[] source, int index, int length);

        /// <summary>
        /// 复制数据
        /// </summary>
        /// <param name="target">目标数据</param>
        /// <param name="index">目标数据起始调协</param>
        /// <returns>复制数据后，目标数据的下一个起始索引值</returns>
        int CopyTo(byte[] target, int index);
    }
}
