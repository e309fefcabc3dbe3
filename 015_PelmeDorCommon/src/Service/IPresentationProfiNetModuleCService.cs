/*
 * Declares a single-module lookup by string whose signature matches the business contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetModuleCService
    {
        JToken GetModule(string param);
    }
}
