/*
 * Checks a GSD file given as a string, returning true or false.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDFileChecker
  {
    bool Check(string param);
  }
}
