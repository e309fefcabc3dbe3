/*
 * Declares IO-type config lookups: a JArray list for a string, and one JToken for a JToken value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISiemensPLCIOTypeConfigService
    {
        JArray GetIOTypeList(string param);
        JToken GetIOTypeByValue(JToken param);
    }
}
