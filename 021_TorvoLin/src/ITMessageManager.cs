using System;

namespace TorvoLin
{
    /// <summary>
    /// 消息管理器
    /// </summary>
    public interface ITMessageManager
    {
        /// <summary>
        /// 注册消息
        /// </summary>
        string RegisterMessage(ITMessage param);

        /// <summary>
        /// 给消息添加资源，如果资源存在，那么自动进行替换
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="name"></param>
        /// <param name="res"></param>
        /// <typeparam name="T"></typeparam>
        void AddResource<T>(string messageId, string name, T res) where T:IDisposable;

        /// <summary>
        /// 给消息添加资源，如果资源存在，那么自动进行替换
        /// </summary>
        void AddResource<T>(string messageId, string name, ITMessageResource<T> res);

        /// <summary>
        /// 修改消息的资源
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="name"></param>
        /// <param name="res"></param>
        /// <typeparam name="T"></typeparam>
        void UpdateResource<T>(string messageId, string name, T res) where T : IDisposable;

        /// <summary>
        /// 修改消息的资源
        /// </summary>
        void UpdateResource<T>(string messageId, string name, ITMessageResource<T> res);

        /// <summary>
        /// 移除消息的资源
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="name"></param>
        void RemoveResource(string messageId, string name);

        /// <summary>
        /// 给消息添加监听器
        /// </summary>
        string AddListener(string messageId, ITMessageListener listener);

        /// <summary>
        /// 移除消息监听器
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="listenerId"></param>
        void RemoveListener(string messageId, string listenerId);

        /// <summary>
        /// 移除消息
        /// </summary>
        /// <param name="param"></param>
        void RemoveMessage(string param);

        /// <summary>
        /// Emits the message with this id, and the message's own OnEmited flags decide what gets
        /// disposed afterwards.
        /// </summary>
        void Emit(string param);
    }
}
