using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.UI.Local
{
    /// <summary>
    /// UI类
    /// Create 2022-06-15
    /// Update 2022-06-15
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AppUIAttribute : AppNamesAttribute
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AppUIAttribute() : base()
        {
        }
    }
}
