/*
 * Service contract for slave devices with add, two update kinds, delete and a single read.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service
{
    public interface ISlaveDeviceService
    {
        /// <summary>
        /// Add returns a String, while the other writes are void.
        /// </summary>
        String AddDevice(JToken param);
        void UpdateDevice(JToken param);
        /// <summary>
        /// Address updates have their own method, separate from UpdateDevice.
        /// </summary>
        void UpdateIPAddress(JToken param);
        void DeleteDevice(string param);
        /// <summary>
        /// Single read is keyed by string and returns a JToken.
        /// </summary>
        JToken GetDevice(string param);
    }
}
