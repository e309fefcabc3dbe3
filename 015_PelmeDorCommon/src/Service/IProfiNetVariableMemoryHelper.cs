/*
 * Declares adding a variable; unlike the other add contracts here, it returns a JSON token rather
 * than a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableMemoryHelper
    {
        JToken AddVariable(JToken param);
    }
}
