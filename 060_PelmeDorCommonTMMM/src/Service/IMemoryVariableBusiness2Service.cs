/*
 * Declares the same two variable queries as IMemoryVariable2Service, used by the /TMMM2
 * controller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryVariableBusiness2Service
    {
        JArray GetVariableList(string param);

        JToken GetVariableByDataId(string param);
    }
}
