/*
 * Declares listing every data type as a JArray, plus looking up one data type either by name or by
 * prefix.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSDataTypeConfigService
    {
        JArray GetDataTypeList();

        JToken GetDataTypeByName(string param);
        JToken GetDataTypeByPrefix(string param);
    }
}
