/*
 * Declares listing the IO types, plus looking up one IO type either by name or by value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMCGSProMBSIOTypeConfigService
    {
        JArray GetIOTypeList();

        JToken GetIOTypeByName(string param);
        JToken GetIOTypeByValue(string param);
    }
}
