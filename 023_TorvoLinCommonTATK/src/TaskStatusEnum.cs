using System;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// Status names are plain strings; triggers match them by value, for example the shutdown
    /// trigger lists only Shutdown.
    /// </summary>
    public class TaskStatusEnum
    {
        /// <summary>
        /// 启动
        /// </summary>
        public const String Startup = "Startup";

        /// <summary>
        /// 任务跳过一些阶段的执行，直接进入指定阶段
        /// </summary>
        public const String Skip = "Skip";

        /// <summary>
        /// 任务处于运行中
        /// </summary>
        public const String Running = "Running";

        /// <summary>
        /// 等待
        /// </summary>
        public const String Wait = "Wait";

        /// <summary>
        /// 忙碌
        /// </summary>
        public const String Busy = "Busy";

        /// <summary>
        /// 检查
        /// </summary>
        public const String Check = "Check";

        /// <summary>
        /// 任务超时，如果没有实现回调是，默认显示超时提示窗口
        /// <see cref="ITime.OnTime(int)"/>根据时间显示进度
        /// <see cref="ITTHandler.OnTimeout(Object)"/>
        /// </summary>
        public const String Timeout = "Timeout";

        /// <summary>
        /// 出错，如果没有实现回调是，默认显示错误提示窗口
        /// <see cref="ITTHandler.OnError(Object)"/>
        /// </summary>
        public const String Error = "Error";

        /// <summary>
        /// 失败，如果没有实现回调是，默认显示失败提示窗口
        /// <see cref="ITTHandler.OnFailed(Object)"/>
        /// </summary>
        public const String Failed = "Failed";

        /// <summary>
        /// 成功，如果没有实现回调是，默认显示成功提示窗口
        /// <see cref="ITTHandler.OnSucceed(Object)"/>
        /// </summary>
        public const String Succeed = "Succeed";

        /// <summary>
        /// 任务如果没有完成，那么手动暂停任务的执行
        /// 通常用来监控一些长时间的任务，但是又希望窗口显示成功或者失败
        /// <see cref="ITTInstance.Stop()"/>
        /// </summary>
        public const String Stop = "Stop";

        /// <summary>
        /// 关闭
        /// </summary>
        public const String Shutdown = "Shutdown";


        /// <summary>
        /// 取消
        /// </summary>
        public const String Cancel = "Cancel";    }
}
