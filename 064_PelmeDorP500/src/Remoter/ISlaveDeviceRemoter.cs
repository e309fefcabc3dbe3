/*
 * Contract with a single void AddDevice operation taking a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Remoter
{
    public interface ISlaveDeviceRemoter
    {
        void AddDevice(JToken param);
    }
}
