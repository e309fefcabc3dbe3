/*
 * Declares the append and delete variable operations used by the /TMMM2 controller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryVariableActionBusiness2Service
    {
        string AppendVariable(JToken param);

        void DeleteVariable(string param);
    }
}
