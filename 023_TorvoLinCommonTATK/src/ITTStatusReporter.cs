namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务状态报告接口；
    /// </summary>
    public interface ITTStatusReporter
    {
        /// <summary>
        /// 任务状态变更；
        /// </summary>
        /// <param name="param">状态；</param>
        bool OnStatus(string param);
    }
}
