/*
 * Declares a parameterless GetCPU that returns its result as a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableGroupCPUHelper
    {
        JToken GetCPU();
    }
}
