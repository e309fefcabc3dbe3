/*
 * Declares one void variable update that takes a single JSON token argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVariableObserverService
    {
        void UpdateVariable(JToken param);
    }
}
