namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务错误报告接口；
    /// </summary>
    public interface ITTErrorReporter
    {
        /// <summary>
        /// 任务错误处理；
        /// </summary>
        /// <param name="param">当前任务对象；</param>
        /// <returns>任务执行状态；</returns>
        bool OnError(object param);
    }
}
