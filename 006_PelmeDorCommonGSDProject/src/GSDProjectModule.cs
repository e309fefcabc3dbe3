namespace PelmeDor.Common.GSD.Project
{
    /// <summary>
    /// GSD项目模块
    /// </summary>
    public static class GSDProjectModule
    {
        /// <summary>
        /// 获取代码模块编号
        /// </summary>
        /// <returns>代码模块编号</returns>
        public static int GetCode() => "GSDProject".GetHashCode();
    }
}
