using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务体，任务安装接口；
    /// </summary>
    public interface ITTInstance : ITTContainer, IDisposable
    {
        /// <summary>
        /// 更新状态，call-notify模式；
        /// </summary>
        /// <param name="param">状态描述；</param>
        void UpdateStatus(string param);

        /// <summary>
        /// 运行任务体；<br/>
        /// (该方法将使得指定的任务成为一个可用的线程)
        /// </summary>
        void Run();

        /// <summary>
        /// 停止任务；
        /// </summary>
        void Shutdown();

        /// <summary>
        /// 取消任务；
        /// </summary>
        void Cancel();
    }
}
