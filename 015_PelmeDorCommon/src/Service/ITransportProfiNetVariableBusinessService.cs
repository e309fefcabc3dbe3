/*
 * Declares one void method that takes a whole JArray of variables at once.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetVariableBusinessService
    {
        void UpdateVariableList(JArray param);
    }
}
