/*
 * Startup and shutdown contract behind the startup route of the "/Business/Project" controller.
 */
namespace PelmeDor.P500.Service
{
    /// <summary>
    /// <para>工程业务服务</para>
    /// </summary>
    public interface IProjectBusinessService
    {
        void Startup();

        void Shutdown();
    }
}
