/*
 * Looks up data type configuration as a full list, by name, or by value.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDDataTypeConfigService
  {
    JArray GetDataTypeList();

    JToken GetDataTypeByName(string param);

    JToken GetDataTypeByValue(JToken param);
  }
}
