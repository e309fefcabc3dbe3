/*
 * Abstract base for ITRD connectors that keeps the task, tag and received-data callback as plain
 * settable properties and leaves Startup, Shutdown and Send to subclasses. Dispose only clears
 * those three references and does not call Shutdown.
 */
using System;
using System.Threading.Tasks;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 基础的连接器，提供需要的方法和字段
    /// </summary>
    public abstract class BaseTRD : ITRD
    {
        #region 自动属性
        /// <summary>
        /// 当前服务器管理的任务
        /// </summary>
        public object Task { get; set; }

        /// <summary>
        /// 添加一个可选的标记
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// 当接收到消息数据
        /// </summary>
        public Action<object, object, byte[]> OnDataReceived { get; set; }

        #endregion 自动属性

        #region 公开成员

        public abstract void Startup();

        public abstract void Shutdown();

        public abstract void Send(byte[] param);

        public virtual void Dispose()
        {
            Task = null;
            Tag = null;
            // Once this is null, anything invoking OnDataReceived must null-check it.
            OnDataReceived = null;
        }

        #endregion 公开成员

        #region 构造析构

        protected BaseTRD()
        {
        }

        #endregion 构造析构
    }
}
