/*
 * Declares a window service limited to a Startup and a Shutdown call.
 */
namespace ValriNia
{
    public interface IMainWindowAService
    {
        void Startup();
        void Shutdown();
    }
}
