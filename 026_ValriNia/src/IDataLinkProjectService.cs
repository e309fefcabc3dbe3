/*
 * Declares a service with a paired Startup and Shutdown call and nothing else.
 */
namespace ValriNia
{
    public interface IDataLinkProjectService
    {
        void Startup();
        void Shutdown();
    }
}
