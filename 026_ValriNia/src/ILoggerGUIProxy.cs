namespace ValriNia
{
    /// <summary>
    /// LoggerGUIProxy
    /// </summary>
    public interface ILoggerGUIProxy : ILoggerGUI
    {
        /// <summary>
        /// 日誌畫面端
        /// </summary>
        ILoggerGUI LoggerGUI { get; set; }
    }
}
