/*
 * Declares three interface operations: an add that returns a string, plus deletion and fetching of
 * a list by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetCPUInterfaceService
    {
        string AddInterface(JToken param);
        void DeleteInterfaceList(string param);
        JArray GetInterfaceList(string param);
    }
}
