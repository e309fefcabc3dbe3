using System;

namespace TorvoLin
{
    /// <summary>
    /// 消息监听器
    /// </summary>
    public interface ITMessageListener : IDisposable
    {
        /// <summary>
        /// 监听器ID,可以为空，如果是控制器创建的监听器，那么会被赋一个id
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// 监听器名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 监听器是否可用，只有监听器可用，才会被触发
        /// </summary>
        bool Enable { get; set; }

        /// <summary>
        /// 监听器被触发的时候，自动销毁
        /// </summary>
        bool DisposeOnTriggered { get; set; }

        /// <summary>
        /// Called with the emitted message when the listener is enabled.
        /// </summary>
        Action<ITMessage> Trigger { get; set; }

        /// <summary>
        /// Runs the trigger for the given message, and DisposeOnTriggered decides whether the
        /// listener is disposed afterwards.
        /// </summary>
        void OnTrigger(ITMessage param);
    }
}
