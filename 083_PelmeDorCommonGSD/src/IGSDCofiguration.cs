/*
 * Read-only settings for the GSD language, the storage root path and the lock name.
 */
namespace PelmeDor.Common.GSD
{
  public interface IGSDCofiguration
  {
    string GSDLanguage { get; }

    string GSDRootPath { get; }

    string GSDLockName { get; }
  }
}
