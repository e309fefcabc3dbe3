/*
 * Declares a business service that offers only a Startup and a Shutdown call.
 */
namespace ValriNia
{
    public interface IMainWindowABusinessService
    {
        void Startup();
        void Shutdown();
    }
}
