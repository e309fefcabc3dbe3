/*
 * Three string constants, each equal to its own member name, used as filter type values.
 */
namespace PelmeDor.Common
{
    /// <summary>
    /// PROFINET位置筛选类型枚举
    /// </summary>
    public static class ProfiNetPositionFilterTypeEnum
    {
        public const string Fixed = "Fixed";
        public const string Used = "Used";
        public const string Allowed = "Allowed";
    }
}
