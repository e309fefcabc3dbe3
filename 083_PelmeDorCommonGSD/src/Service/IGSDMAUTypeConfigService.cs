/*
 * Lists MAU type configuration entries, or finds one by its value string.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDMAUTypeConfigService
  {
    JArray GetMAUTypeList();

    JToken GetMAUTypeByValue(string param);
  }
}
