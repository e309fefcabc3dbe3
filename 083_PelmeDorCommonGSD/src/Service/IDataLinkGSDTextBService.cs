/*
 * Deletes a list of texts identified by one string parameter.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDTextBService
  {
    void DeleteTextList(string param);
  }
}
