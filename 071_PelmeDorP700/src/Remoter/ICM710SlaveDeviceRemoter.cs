/*
 * Contract for adding a CM710 slave device described by a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface ICM710SlaveDeviceRemoter
    {
        void AddDevice(JToken param);
    }
}
