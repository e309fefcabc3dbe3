/*
 * Adds one GSD file from a string; GSDDCImpl passes each scanned file path here.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFileCCService
  {
    void AddFile(string param);
  }
}
