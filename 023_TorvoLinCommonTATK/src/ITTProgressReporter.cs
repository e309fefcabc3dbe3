namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 进度报告接口；
    /// </summary>
    public interface ITTProgressReporter
    {
        /// <summary>
        /// 进度报告处理；
        /// </summary>
        /// <param name="progress">进度百分比值；</param>
        void OnProgress(float progress);
    }
}
