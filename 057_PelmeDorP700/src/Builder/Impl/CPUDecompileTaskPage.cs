/*
 * Waiting form shown while a TTask refreshes the global variable list. It sets its prompt text on
 * construction and exposes its Task through the ITTReporter interface.
 */
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Builder.Impl
{
    public class CPUDecompileTaskPage : WaitingBoxForm, ITTReporter
    {
        public CPUDecompileTaskPage()
        : base()
        {
            this.SuspendLayout();
            // 初始化提示信息;
            string prompt = "正在刷新全局变量列表...";
            this.Prompt = prompt;
            this.ResumeLayout(true);
        }
        object ITTReporter.Task
        {
            get => this.Task;
            set => this.Task = value;
        }
    }
}
