/*
 * Deletes module info by parent id, under the member name DeleteInfoParentId.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDModuleInfoBService
  {
    void DeleteInfoParentId(string param);
  }
}
