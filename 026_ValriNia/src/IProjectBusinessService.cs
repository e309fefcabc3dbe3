/*
 * Declares a project business service with just Startup and Shutdown.
 */
namespace ValriNia
{
    public interface IProjectBusinessService
    {
        void Startup();
        void Shutdown();
    }
}
