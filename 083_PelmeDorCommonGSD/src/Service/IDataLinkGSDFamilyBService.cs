/*
 * Deletes the family record belonging to the given parent id.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDFamilyBService
  {
    void DeleteFamilyByParentId(string param);
  }
}
