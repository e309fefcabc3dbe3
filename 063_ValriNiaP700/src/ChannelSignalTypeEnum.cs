#region Std. using
#endregion

namespace ValriNia.P700
{
    /// <summary>
    /// The string constants must stay equal to the int codes, for example 2 and "2".
    /// </summary>
    public class ChannelSignalTypeEnum
    {
        /// <summary>
        /// 模拟量的方法
        /// </summary>
        public const int AnalogSignal = 1;

        /// <summary>
        /// 模拟量的方法(字符)
        /// </summary>
        public const string AnalogSignalStr = "1";

        /// <summary>
        /// 数字量的方法
        /// </summary>
        public const int DigitalSignal = 2;

        /// <summary>
        /// 数字量的方法(字符)
        /// </summary>
        public const string DigitalSignalStr = "2";
    }
}
