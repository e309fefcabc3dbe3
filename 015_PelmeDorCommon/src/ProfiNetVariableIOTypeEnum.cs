/*
 * IO type codes are kept as numeric strings, so comparisons are made on strings, not integers.
 */
namespace PelmeDor.Common
{
    /// <summary>
    /// PROFINET变量IO类型枚举
    /// </summary>
    public static class ProfiNetVariableIOTypeEnum
    {
        public const string Input = "1";
        public const string Output = "2";
    }
}
