namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务成功处理接口；
    /// </summary>
    public interface ITTSucceedReporter
    {
        /// <summary>
        /// 任务成功回调函数；
        /// </summary>
        /// <param name="param">任务对象；</param>
        bool OnSucceed(object param);
    }
}
