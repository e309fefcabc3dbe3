namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务执行失败报告，用于任务执行失败时的通知；
    /// </summary>
    public interface ITTFailedReporter
    {
        /// <summary>
        /// 任务执行失败时的回调接口；
        /// </summary>
        /// <param name="param">当前任务对象；</param>
        /// <returns>任务是否能够继续执行；</returns>
        bool OnFailed(object param);

    }
}
