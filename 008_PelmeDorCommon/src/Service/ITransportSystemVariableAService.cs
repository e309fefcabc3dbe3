/*
 * Declares one void UpdateOPC that takes its input as a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportSystemVariableAService
    {
        void UpdateOPC(JToken param);
    }
}
