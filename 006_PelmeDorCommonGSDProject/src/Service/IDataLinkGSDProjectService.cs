namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Startup and Shutdown are expected to be called as a pair.
    /// </summary>
    public interface IDataLinkGSDProjectService
    {
        /// <summary>
        /// 启动
        /// </summary>
        void Startup();

        /// <summary>
        /// 关闭
        /// </summary>
        void Shutdown();
    }
}
