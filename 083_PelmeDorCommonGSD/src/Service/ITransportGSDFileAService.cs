/*
 * Reports whether the GSD file identified by the string is installed.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDFileAService
  {
    bool IsInstalled(string param);
  }
}
