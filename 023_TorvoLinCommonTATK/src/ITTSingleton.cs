namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务独立&amp;单例模式
    /// </summary>
    public interface ITTSingleton
    {
        /// <summary>
        /// 任务对象；
        /// </summary>
        object Task { get; set; }
    }
}
