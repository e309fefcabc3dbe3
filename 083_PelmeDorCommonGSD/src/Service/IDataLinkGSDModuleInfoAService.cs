/*
 * Adds module info from two tokens and returns a string result.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDModuleInfoAService
  {
    string AddInfo(JToken addInfoParam, JToken infoJToken);
  }
}
