namespace ValriNia.P600
{
    /// <summary>
    /// 信号类型枚举
    /// </summary>
    public class ChannelSignalTypeEnum
    {
        /// <summary>
        /// 模拟信号
        /// </summary>
        public const string AnalogSignal = "1";
        /// <summary>
        /// 开关量信号
        /// </summary>
        public const string DigitalSignal = "2";
    }
}
