/*
 * Business-level check of whether a GSD file is installed, given a string.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface ITransportGSDFileABusinessService
  {
    bool IsInstalled(string param);
  }
}
