/*
 * Lifecycle contract whose Startup the /Business/Project controller invokes.
 */
namespace PelmeDor.P700.Service
{
    public interface IProjectBusinessService
    {
        void Startup();
        void Shutdown();
    }
}
