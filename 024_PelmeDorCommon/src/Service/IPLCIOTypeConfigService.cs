/*
 * Declares IO-type config lookups: a JArray list and one JToken, both taking JToken arguments.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCIOTypeConfigService
    {
        JArray GetIOTypeList(JToken param);
        JToken GetIOTypeByValue(JToken param);
    }
}
