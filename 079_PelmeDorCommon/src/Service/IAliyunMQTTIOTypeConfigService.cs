/*
 * Declares a getter for a JSON array, plus two lookups that each take a string and return a JSON
 * token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IAliyunMQTTIOTypeConfigService
    {
        JArray GetIOTypeList();

        JToken GetIOTypeByValue(string param);

        JToken GetIOTypeByAMValue(string param);
    }
}
