/*
 * Declares fetching a single module token from a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetPortSubModuleCBusinessService
    {
        JToken GetModule(string param);
    }
}
