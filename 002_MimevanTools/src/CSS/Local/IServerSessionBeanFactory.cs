/*
 * Bean factory contract that carries a settable string factory id.
 */
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.CSS.Local
{
    public interface IServerSessionBeanFactory : IAppBeanFactory, IAppFactory
    {
        string FactoryId { get; set; }
    }
}
