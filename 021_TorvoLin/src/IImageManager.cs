/*
 * Disposable lookup that returns a drawing Image for a string key.
 */
using System;
using System.Drawing;

namespace TorvoLin
{
    /// <summary>
    /// 图片管理器
    /// </summary>
    public interface IImageManager : IDisposable
    {
        Image GetImage(string param);
    }
}
