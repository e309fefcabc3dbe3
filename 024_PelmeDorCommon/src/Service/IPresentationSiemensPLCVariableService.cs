/*
 * Declares AllocVariableList for a JArray and AllocVariable for one JToken. Both take a JToken
 * context as the first argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationSiemensPLCVariableService
    {
        void AllocVariableList(JToken contextJToken, JArray variableJArray);
        void AllocVariable(JToken contextJToken, JToken variableJToken);
    }
}
