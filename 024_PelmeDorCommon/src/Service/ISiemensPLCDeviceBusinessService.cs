/*
 * Declares device add, update and delete. AddDevice returns a string, and DeleteDevice takes a
 * string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISiemensPLCDeviceBusinessService
    {
        string AddDevice(JToken param);
        void UpdateDevice(JToken param);
        void DeleteDevice(string param);
    }
}
