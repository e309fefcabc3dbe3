/*
 * Contract with a single void AddDevice taking a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Remoter
{
    public interface ICI510SlaveDeviceRemoter
    {
        void AddDevice(JToken param);
    }
}
