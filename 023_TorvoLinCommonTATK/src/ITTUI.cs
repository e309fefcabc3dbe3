using Mimevan.Tools.UI.Local;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务界面接口：可渲染、可关闭、可显示消息，并接收全部任务报告；
    /// <see cref="WaitingBoxForm"/>和<see cref="ProgressTaskForm"/>的公开成员实现它；
    /// </summary>
    public interface ITTUI : IAppUI, ILoggerGUI, ITTALLReporter
    {
    }
}
