using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Bus.Local
{
    /// <summary>
    /// 服务属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AppServiceAttribute : AppNamesAttribute
    {
    }
}
