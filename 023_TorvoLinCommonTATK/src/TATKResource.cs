/*
 * Each read of WBWaiting creates a new blank 90 by 90 Bitmap, so every caller gets its own image
 * to dispose.
 */
using System.Drawing;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 任务工具包的图片资源；等待动画图片缺失，以空白占位图代替；
    /// </summary>
    internal static class TATKResource
    {
        public static Image WBWaiting
        {
            get { return new Bitmap(90, 90); }
        }
    }
}
