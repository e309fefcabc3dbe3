using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务界面工作者；
    /// </summary>
    public interface ITTUIWorker : ITTObject, IDisposable
    {
        /// <summary>
        /// 任务界面容器；
        /// </summary>
        object TaskUI { get; set; }

        /// <summary>
        /// 任务界面创建函数；
        /// </summary>
        Func<object> OnCreateUI { get; set; }

        /// <summary>
        /// 任务界面呈现函数；
        /// </summary>
        /// <param name="param">任务界面参数；</param>
        void Show(object param);

        /// <summary>
        /// 任务界面关闭函数；
        /// </summary>
        void Close();
    }
}
