/*
 * Lifecycle contract with parameterless Startup and Shutdown calls.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDProjectService
  {
    void Startup();

    void Shutdown();
  }
}
