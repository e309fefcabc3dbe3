/*
 * Declares data-type config lookups: a JArray list and one JToken, both keyed by JToken arguments.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCDataTypeConfigService
    {
        JArray GetDataTypeList(JToken param);
        JToken GetDataTypeByName(JToken param);
    }
}
