#region Std. using
#endregion

namespace ValriNia.P700
{
    /// <summary>
    /// Each channel direction has an int code and a matching string code; the string form must
    /// always equal the int, for example 1 and "1".
    /// </summary>
    public class ChannelIOTypeEnum
    {
        /// <summary>
        /// 输入的方法
        /// </summary>
        public const int InputType = 1;

        /// <summary>
        /// 输入的方法(字符)
        /// </summary>
        public const string InputTypeStr = "1";

        /// <summary>
        /// 输入的名称
        /// </summary>
        public const string InputTypeName = "INPUT";

        /// <summary>
        /// 输出的方法
        /// </summary>
        public const int OutputType = 2;

        /// <summary>
        /// 输出的方法(字符)
        /// </summary>
        public const string OutputTypeStr = "2";

        /// <summary>
        /// 输出的名称
        /// </summary>
        public const string OutputTypeName = "OUTPUT";
    }
}
