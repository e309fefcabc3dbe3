namespace PelmeDor.Common.TMMM
{
    /// <summary>
    /// 实时运行数据内存管理模块
    /// </summary>
    public static class MemoryBModule
    {
        /// <summary>
        /// 获取模块代码
        /// </summary>
        /// <returns>模块代码</returns>
        public static int GetCode()
        {
            // The code depends on the string's hash. On .NET Framework this value can vary between
            // 32-bit and 64-bit processes, so it should not be stored or compared across
            // processes.
            return "PelmeDor.Common.Memory.B".GetHashCode();
        }
    }
}
