/*
 * Deletes the text references belonging to the given parent id.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDTextReferenceBService
  {
    void DeleteReferenceByParentId(string param);
  }
}
