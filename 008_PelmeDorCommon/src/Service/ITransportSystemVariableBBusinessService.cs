/*
 * Has the same void UpdateOPC(JToken) signature as the Transport A interface, declared separately.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportSystemVariableBBusinessService
    {
        void UpdateOPC(JToken param);
    }
}
