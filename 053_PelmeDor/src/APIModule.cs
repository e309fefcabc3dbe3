namespace PelmeDor
{
    /// <summary>
    /// 模块描述
    /// </summary>
    public static class APIModule
    {
        /// <summary>
        /// 获取模块码
        /// </summary>
        /// <returns></returns>
        public static int GetCode()
        {
            // The code comes from the module name's string hash, so the same name gives the same
            // code within one runtime.
            return "PelmeDor.API".GetHashCode();
        }
    }
}
