/*
 * Deletes the device identity belonging to the given parent id.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDDeviceIdentityBService
  {
    void DeleteIdentityByParentId(string param);
  }
}
