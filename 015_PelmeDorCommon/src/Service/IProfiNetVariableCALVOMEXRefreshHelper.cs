/*
 * Declares one void variable update that takes a single JSON token argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableCALVOMEXRefreshHelper
    {
        void UpdateVariable(JToken param);
    }
}
