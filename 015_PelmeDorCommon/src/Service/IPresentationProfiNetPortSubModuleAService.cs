/*
 * Declares a lookup that maps a JSON token query to a single module token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetPortSubModuleAService
    {
        JToken GetModule(JToken param);
    }
}
