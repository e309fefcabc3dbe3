using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.Config.Local
{
    /// <summary>
    /// A factory for a bean registered through AppConfig.
    /// </summary>
    public interface IAppConfigBeanFactory : IAppBeanFactory, IAppFactory
    {
    }
}
