/*
 * Lifecycle contract with Startup and Shutdown calls for the data link project.
 */
namespace PelmeDor.P700.Service
{
    public interface IDataLinkProjectService
    {
        void Startup();
        void Shutdown();
    }
}
