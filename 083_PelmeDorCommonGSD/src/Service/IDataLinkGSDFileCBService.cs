/*
 * Deletes a GSD file by its name string.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFileCBService
  {
    void DeleteFileByName(string param);
  }
}
