/*
 * Deletes a list of category references identified by one string parameter.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDCategoryReferenceBService
  {
    void DeleteReferenceList(string param);
  }
}
