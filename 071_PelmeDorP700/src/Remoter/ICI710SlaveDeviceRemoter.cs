/*
 * Contract for adding a CI710 slave device described by a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface ICI710SlaveDeviceRemoter
    {
        void AddDevice(JToken param);
    }
}
