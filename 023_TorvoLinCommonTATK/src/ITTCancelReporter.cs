namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务取消报告，用于任务被取消时的通知；
    /// </summary>
    public interface ITTCancelReporter
    {
        /// <summary>
        /// 任务是否能够被取消；
        /// </summary>
        bool CanCancel { get; set; }

        /// <summary>
        /// 任务取消时的时间处理接口；
        /// </summary>
        /// <param name="param">当前任务对象；</param>
        /// <returns>任务是否能够被取消；</returns>
        bool OnCancel(object param);
    }
}
