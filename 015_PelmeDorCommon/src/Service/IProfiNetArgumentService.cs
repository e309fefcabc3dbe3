/*
 * Declares the argument operations: an add that returns a string, a value update, deleting a list
 * by string, a lookup by TGSD id token, and listing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetArgumentService
    {
        string AddArgument(JToken param);
        void UpdateValue(JToken param);
        void DeleteArgumentList(string param);
        JToken GetArgumentByTGSDId(JToken param);
        JArray GetArgumentList(string param);
    }
}
