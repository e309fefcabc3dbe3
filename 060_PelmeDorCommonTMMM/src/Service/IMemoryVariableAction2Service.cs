/*
 * Declares appending a variable from a JToken and deleting one by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryVariableAction2Service
    {
        string AppendVariable(JToken param);

        void DeleteVariable(string param);
    }
}
