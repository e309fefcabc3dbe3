/*
 * Declares a parameterless Startup and Shutdown pair with no results.
 */
namespace PelmeDor.P600.Service
{
    public interface IProjectBusinessService
    {
        void Startup();

        void Shutdown();
    }
}
