using System;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// A factory registered by a scanner that builds one bean of the application.
    /// </summary>
    public interface IAppBeanFactory : IAppFactory, IDisposable
    {
    }
}
