/*
 * Declares a void variable update whose signature matches the observer contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableRefreshService
    {
        void UpdateVariable(JToken param);
    }
}
