/*
 * Two tab-name constants, each value identical to its member name.
 */
namespace PelmeDor.Common
{
    /// <summary>
    /// PROFINET变量组选项卡名称枚举
    /// </summary>
    public static class ProfiNetVariableGroupTabNameEnum
    {
        public const string XI = "XI";
        public const string XO = "XO";
    }
}
