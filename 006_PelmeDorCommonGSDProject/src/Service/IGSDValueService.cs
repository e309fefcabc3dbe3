/*
 * Declares create, read and delete operations for values, with lookups by a string argument or by
 * a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDValueService
    {
        string AddValue(JToken param);

        JArray GetValueList(string param);

        JToken GetValue(string param);

        JToken GetValueByGSDId(JToken param);

        void DeleteValue(string param);
    }
}
