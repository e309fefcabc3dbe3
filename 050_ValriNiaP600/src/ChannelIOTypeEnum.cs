namespace ValriNia.P600
{
    /// <summary>
    /// 通道类型枚举
    /// </summary>
    public class ChannelIOTypeEnum
    {
        /// <summary>
        /// 输入
        /// </summary>
        public const string Input = "1";
        /// <summary>
        /// 输出
        /// </summary>
        public const string Output = "2";
    }
}
