/*
 * Business contract for slave devices with two add variants, an update and a string-keyed delete.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service
{
    public interface ISlaveDeviceBusinessService
    {
        /// <summary>
        /// Both add variants take a JToken and return a String, one of them by name.
        /// </summary>
        String AddDeviceByName(JToken param);
        String AddDevice(JToken param);
        void UpdateDevice(JToken param);
        /// <summary>
        /// Delete takes a string rather than a JToken.
        /// </summary>
        void DeleteDevice(string param);
    }
}
