/*
 * Declares a start and a shutdown operation, both taking no arguments and returning nothing.
 */
namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDProjectBusinessService
    {
        void Startup();
        void Shutdown();
    }
}
