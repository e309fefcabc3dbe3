/*
 * Disposable wrapper carrying a typed value in Tag for a message.
 */
using System;

namespace TorvoLin
{
    /// <summary>
    /// 消息资源
    /// </summary>
    public interface ITMessageResource<T>: IDisposable
    {
        T Tag { get; set; }
    }
}
