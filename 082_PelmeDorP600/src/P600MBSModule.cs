namespace PelmeDor.P600
{
    /// <summary>
    /// P600MBS模块
    /// </summary>
    public static class P600MBSModule
    {
        /// <summary>
        /// 获取校验码
        /// </summary>
        public static int GetCode()
        {
            // Hash of a fixed string; on .NET Framework string hashes are not randomized, so the
            // value stays the same between runs of the same runtime build.
            return "P600MBS".GetHashCode();
        }
    }
}
