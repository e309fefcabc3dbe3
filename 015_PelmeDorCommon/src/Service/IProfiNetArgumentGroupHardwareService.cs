/*
 * Declares two lookups: a group list by a string, and a single group by a token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetArgumentGroupHardwareService
    {
        JArray GetGroupList(string param);
        JToken GetGroup(JToken param);
    }
}
