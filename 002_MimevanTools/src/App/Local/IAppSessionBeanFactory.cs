/*
 * Bean factory contract that carries a settable string factory id.
 */
namespace Mimevan.Tools.App.Local
{
    public interface IAppSessionBeanFactory : IAppBeanFactory, IAppFactory
    {
        string FactoryId { get; set; }
    }
}
