/*
 * Declares a single UpdateVariable member that accepts a JToken and has no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCVariableObserverService
    {
        void UpdateVariable(JToken param);
    }
}
