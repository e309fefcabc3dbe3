namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 超时的报告接口；
    /// </summary>
    public interface ITTTimeoutReporter
    {
        /// <summary>
        /// 超时处理；
        /// </summary>
        /// <param name="param">当前任务；</param>
        /// <returns>任务是否能够继续执行；</returns>
        bool OnTimeout(object param);
    }
}
