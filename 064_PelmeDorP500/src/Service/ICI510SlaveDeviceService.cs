/*
 * Service contract for CI510 slave devices; here, unlike the business contract, deletion takes a
 * JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICI510SlaveDeviceService
    {
        /// <summary>
        /// Takes two JTokens and returns a string result.
        /// </summary>
        string AddDevice(JToken param, JToken slaveJToken);
        void AddIO(JToken param);
        void UpdateDevice(JToken param);
        void DeleteDevice(JToken param);
    }
}
