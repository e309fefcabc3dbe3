/*
 * Declares looking up one data type as a JToken, either by name or by value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMCGSProMBSDataTypeConfigService
    {
        JToken GetDataTypeByName(string param);
        JToken GetDataTypeByValue(string param);
    }
}
