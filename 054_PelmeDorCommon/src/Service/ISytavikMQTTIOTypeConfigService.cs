/*
 * Declares a parameterless list call and two lookups by a string value, each returning JSON.
 */
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Service
{
    public interface ISytavikMQTTIOTypeConfigService
    {
        JArray GetIOTypeList();
        JToken GetIOTypeByValue(string param);
        JToken GetIOTypeByTMValue(string param);
    }
}
