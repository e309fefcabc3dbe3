/*
 * Contract for slave devices on a data link: single or bulk add, single delete and a list clear.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkSlaveDeviceService
    {
        /// <summary>
        /// The single add returns a String; the bulk add returns nothing.
        /// </summary>
        String AddDevice(JToken param, JToken slaveJToken);
        void AddDeviceList(JToken param, JArray slaveJArray);
        void DeleteDevice(string param);
        /// <summary>
        /// Clearing a list and deleting one device both take a string.
        /// </summary>
        void ClearDeviceList(string param);
    }
}
