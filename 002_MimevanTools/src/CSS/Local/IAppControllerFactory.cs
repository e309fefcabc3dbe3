using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// A factory for a controller registered through AppController.
    /// </summary>
    public interface IAppControllerFactory : IAppBeanFactory, IAppFactory
    {
    }
}
