namespace PelmeDor.Common
{
    /// <summary>
    /// MBS相关的常量类
    /// </summary>
    public static class MBSConstClass
    {
        /// <summary>
        /// 允许的变量的最大个数：1000（可修改）
        /// </summary>
        public const int MAX_VARIABLE_COUNT = 1000;
    }
}
