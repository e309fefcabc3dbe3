/*
 * Declares listing the IO types, plus a lookup of one IO type by a value string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSIOTypeConfigService
    {
        JArray GetIOTypeList();

        JToken GetIOTypeByValue(string param);
    }
}
