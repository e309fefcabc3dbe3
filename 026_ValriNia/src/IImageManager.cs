using System;
using System.Drawing;

namespace ValriNia
{
    /// <summary>
    /// 图片管理器
    /// </summary>
    public interface IImageManager : IDisposable
    {
        /// <summary>
        /// 获取图片的Image对象
        /// </summary>
        /// <param name="param">参数（PCode|?width=宽度|height=高度）</param>
        /// <returns>Image对象</returns>
        Image GetImage(string param);
    }
}
