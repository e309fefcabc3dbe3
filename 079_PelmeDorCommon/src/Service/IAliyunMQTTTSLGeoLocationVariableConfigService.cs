/*
 * Declares a single getter with no parameters that returns one JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IAliyunMQTTTSLGeoLocationVariableConfigService
    {
        JToken GetVariable();
    }
}
