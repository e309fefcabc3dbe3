namespace PelmeDor.Common.CALVOMEX
{
    /// <summary>
    /// 全局模块类
    /// </summary>
    public static class GlobalCModule
    {
        /// <summary>
        /// 获取模块编号
        /// </summary>
        /// <returns>模块编号</returns>
        public static int GetCode()
        {
            // The code is the hash of a fixed string, so it is only stable within one runtime;
            // string hashes are not guaranteed to match across processes or framework builds.
            return "PelmeDor.Common.Global.C".GetHashCode();
        }
    }
}
