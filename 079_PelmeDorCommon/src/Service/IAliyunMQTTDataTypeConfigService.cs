/*
 * Declares a getter for a JSON array, plus lookups of one entry by a string name or by a JSON
 * value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IAliyunMQTTDataTypeConfigService
    {
        JArray GetDataTypeList();

        JToken GetDataTypeByName(string param);

        JToken GetDataTypeByValue(JToken param);
    }
}
