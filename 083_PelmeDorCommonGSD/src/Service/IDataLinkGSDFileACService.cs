/*
 * Deletes a GSD file identified by a single string parameter.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFileACService
  {
    void DeleteFile(string param);
  }
}
