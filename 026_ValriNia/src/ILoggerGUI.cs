namespace ValriNia
{
    /// <summary>
    /// LoggerGUI
    /// </summary>
    public interface ILoggerGUI
    {
        /// <summary>
        /// 顯示訊息
        /// </summary>
        /// <param name="message"></param>
        void ShowMessage(string message);
    }
}
