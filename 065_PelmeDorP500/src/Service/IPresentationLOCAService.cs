/*
 * GetLOC maps a JSON parameter token to a JSON result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IPresentationLOCAService
    {
        JToken GetLOC(JToken param);
    }
}
