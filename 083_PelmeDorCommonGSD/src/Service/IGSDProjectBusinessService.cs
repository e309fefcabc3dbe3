/*
 * Business-level lifecycle contract with parameterless Startup and Shutdown.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDProjectBusinessService
  {
    void Startup();

    void Shutdown();
  }
}
