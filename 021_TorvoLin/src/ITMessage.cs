using System;

namespace TorvoLin
{
    /// <summary>
    /// 消息
    /// </summary>
    public interface ITMessage: IDisposable
    {
        /// <summary>
        /// 消息id，可以为空，如果是控制器创建的消息，那么会被赋一个id
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// 消息名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 当消息被触发的时候，自动销毁，默认true
        /// </summary>
        bool DisposeOnEmited { get; set; }

        /// <summary>
        /// 当消息被触发的时候，自动清除消息的资源，默认为true
        /// </summary>
        bool ClearResourceOnEmited { get; set; }

        /// <summary>
        /// 当消息被触发的时候，自动将监听器销毁
        /// </summary>
        bool ClearListenerOnEmited { get; set; }

        /// <summary>
        /// 给消息添加资源，如果存在则自动替换
        /// </summary>
        /// <param name="name"></param>
        /// <param name="res"></param>
        /// <typeparam name="T"></typeparam>
        void AddResource<T>(string name, T res) where T : IDisposable;

        /// <summary>
        /// 给消息添加资源，如果存在则自动替换
        /// </summary>
        /// <param name="name"></param>
        /// <param name="res"></param>
        /// <typeparam name="T"></typeparam>
        void AddResource<T>(string name, ITMessageResource<T> res);

        /// <summary>
        /// 更新消息的资源
        /// </summary>
        /// <param name="name"></param>
        /// <param name="res"></param>
        /// <typeparam name="T"></typeparam>
        void UpdateResource<T>(string name, T res) where T : IDisposable;

        /// <summary>
        /// 更新消息的资源
        /// </summary>
        /// <param name="name"></param>
        /// <param name="res"></param>
        /// <typeparam name="T"></typeparam>
        void UpdateResource<T>(string name, ITMessageResource<T> res);

        /// <summary>
        /// 移除消息中的资源
        /// </summary>
        /// <param name="param"></param>
        void RemoveResource(string param);

        /// <summary>
        /// 清空资源列表
        /// </summary>
        void ClearResourceList();

        /// <summary>
        /// 获取消息的资源
        /// </summary>
        T GetResource<T>(string param);

        /// <summary>
        /// 添加消息监听器
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        string AddListener(ITMessageListener param);

        /// <summary>
        /// 移除消息监听器
        /// </summary>
        /// <param name="param"></param>
        void RemoveListener(string param);

        /// <summary>
        /// 触发消息
        /// </summary>
        void Emit();
    }
}
