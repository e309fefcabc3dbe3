/*
 * Adds a GSD file from a single string parameter.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFileEAService
  {
    void AddFile(string param);
  }
}
