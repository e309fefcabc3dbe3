/*
 * Declares returning the value list as a JSON array for a string key.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetAllowedValuesConfigService
    {
        JArray GetValueList(string param);
    }
}
