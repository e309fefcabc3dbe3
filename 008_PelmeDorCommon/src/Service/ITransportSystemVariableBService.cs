/*
 * Has an UpdateOPC(JToken) signature identical to the BBusinessService variant, declared as its
 * own interface.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportSystemVariableBService
    {
        void UpdateOPC(JToken param);
    }
}
