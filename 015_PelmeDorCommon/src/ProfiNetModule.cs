namespace PelmeDor.Common
{
    /// <summary>
    /// PROFINET公共模块
    /// </summary>
    public static class ProfiNetModule
    {
        /// <summary>
        /// 获取编码
        /// </summary>
        /// <returns>编码</returns>
        public static int GetCode()
        {
            return "ProfiNet".GetHashCode();
        }
    }
}
