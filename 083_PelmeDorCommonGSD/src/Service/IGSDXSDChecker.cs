/*
 * Checks one string parameter and returns a boolean verdict.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDXSDChecker
  {
    bool Check(string param);
  }
}
