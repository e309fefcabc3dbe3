/*
 * Business-layer contract for Modbus RTU devices: update from a JSON token, or delete by a string
 * parameter.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.P500.Service
{
    public interface IModbusRTUDeviceBusinessService
    {
        void UpdateDevice(JToken param);
        void DeleteDevice(string param);
    }
}
