namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务停止器；
    /// </summary>
    public interface ITTShutdownReporter
    {
        /// <summary>
        /// 任务停止回调函数；
        /// </summary>
        /// <param name="param">当前任务对象；</param>
        /// <returns>停止动作是否成功；</returns>
        bool OnShutdown(object param);
    }
}
