/*
 * Hardware contract for custom CI devices, combining reads, writes, a duplicate check and template
 * access.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICustomCIDeviceHardwareService
    {
        JArray GetDeviceList();
        /// <summary>
        /// Single-device lookup is by name and returns a JToken.
        /// </summary>
        JToken GetDeviceByName(string param);
        void AddDevice(JToken param);
        void UpdateDevice(JToken param);
        void DeleteDevice(string param);
        /// <summary>
        /// Returns a bool for the given string, separate from AddDevice.
        /// </summary>
        bool CheckRepeat(string param);
        /// <summary>
        /// Returns a template JToken without any argument.
        /// </summary>
        JToken GetDeviceTemplate();
        /// <summary>
        /// Returns a module JArray for the given string.
        /// </summary>
        JArray GetModuleList(string param);
    }
}
