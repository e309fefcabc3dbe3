namespace ValriNia
{
    /// <summary>
    /// P600运行模块
    /// </summary>
    public static class P600Module
    {
        /// <summary>
        /// 获取P600运行模块编码
        /// </summary>
        public static int GetCode()
        {
            // string.GetHashCode is not stable across runtimes or processes in general, so this
            // code should only be compared within one running process, never persisted.
            string code = "P600";
            return code.GetHashCode();
        }
    }
}
