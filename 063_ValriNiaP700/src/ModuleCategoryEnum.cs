#region Std. using
#endregion

namespace ValriNia.P700
{
    /// <summary>
    /// These values are used as the XML element names of module nodes, which the reader stores as
    /// Category.
    /// </summary>
    public class ModuleCategoryEnum
    {
        /// <summary>
        /// 数字量输出
        /// </summary>
        public const string DO = "DO";

        /// <summary>
        /// 数字量输入
        /// </summary>
        public const string DI = "DI";

        /// <summary>
        /// 模拟量输出
        /// </summary>
        public const string AO = "AO";

        /// <summary>
        /// 模拟量输入
        /// </summary>
        public const string AI = "AI";
    }
}
