/*
 * Defines one lookup that takes a JToken and returns a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetMenuBService
    {
        JToken GetMenuByParentId(JToken param);
    }
}
