/*
 * Message display contract and a proxy variant with a settable inner ILoggerGUI.
 */
namespace TorvoLin
{
    public interface ILoggerGUI
    {
        void ShowMessage(string message);
    }

    public interface ILoggerGUIProxy : ILoggerGUI
    {
        ILoggerGUI LoggerGUI { get; set; }
    }
}
