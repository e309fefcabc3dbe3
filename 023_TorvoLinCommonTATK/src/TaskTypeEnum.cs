using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// Task kinds are integer codes starting at 0.
    /// </summary>
    public class TaskTypeEnum
    {
        /// <summary>
        /// 短程任务 ,普通快速任务，没多余的处理程序，任务运行时间很短
        /// </summary>
        public const Int32 Short = 0;

        /// <summary>
        /// 需要等待或者延迟执行，先显示任务窗口，再执行任务，避免任务窗口出现时程序假死
        /// 如果没有指定界面UI，则不会显示任务窗口，直接执行任务
        /// </summary>
        public const Int32 WaitAndDelay = 1;

        /// <summary>
        /// 比较复杂的任务，需要经过多个阶段串行执行      
        /// </summary>
        public const Int32 Multi = 2;        

    }
}
