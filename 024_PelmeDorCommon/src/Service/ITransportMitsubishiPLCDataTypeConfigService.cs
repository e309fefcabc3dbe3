/*
 * Declares data-type config lookups: a parameterless JArray list, and a JToken address prefix for
 * a JToken argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportMitsubishiPLCDataTypeConfigService
    {
        JArray GetDataTypeList();
        JToken GetAddressPrefixByDataType(JToken param);
    }
}
