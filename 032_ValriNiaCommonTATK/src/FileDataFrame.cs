namespace ValriNia.Common.TATK
{
    /// <summary>
    /// 分段数据，共用数据类
    /// </summary>
    public class FileDataFrame
    {
        /// <summary>
        /// 文件偏移量
        /// </summary>
        public long FileSeek = 0L;

        /// <summary>
        /// 分段数据
        /// </summary>
        public byte[] DataContent = null;
    }
}
