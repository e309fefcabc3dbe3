namespace PelmeDor.P700
{
    /// <summary>
    /// P700MBS模块: names the P700 MBS assembly for the plug-in's scanner.
    /// </summary>
    public static class P700MBSModule
    {
        /// <summary>
        /// 获取校验码
        /// </summary>
        public static int GetCode()
        {
            return "P700MBS".GetHashCode();
        }
    }
}
