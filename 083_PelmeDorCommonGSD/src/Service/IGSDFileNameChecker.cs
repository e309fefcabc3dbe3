/*
 * Checks a GSD file name string, returning true or false.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDFileNameChecker
  {
    bool Check(string param);
  }
}
