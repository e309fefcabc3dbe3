namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 全部任务报告接口，汇集十个任务报告接口；
    /// </summary>
    public interface ITTALLReporter : ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter,
        ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter
    {
    }
}
