namespace PelmeDor.Common.CALVOMEX
{
    /// <summary>
    /// Common全局变量管理模块
    /// </summary>
    public static class GlobalDModule
    {
        /// <summary>
        /// 获取全局变量管理模块的编码
        /// </summary>
        /// <returns>编码</returns>
        public static int GetCode()
        {
            // string.GetHashCode is not guaranteed stable across runtimes or processes, so this
            // code should not be persisted or compared between processes.
            return "PelmeDor.Common.Global.D".GetHashCode();
        }
    }
}
