/*
 * Data-link contract for P500 PLC devices, shaped like the Modbus one plus DeleteDeviceNM, an
 * extra JSON-keyed delete; adds take a parameter token and the device token or array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Service;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkP500PLCDeviceService
    {
        void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray);
        string AddDevice(JToken addDeviceParam, JToken deviceJToken);
        void UpdateDevice(JToken param);
        void DeleteDeviceList(string param);
        void DeleteDevice(string param);
        void DeleteDeviceNM(JToken param);
        void DeleteDevice(JToken param);
    }
}
