/*
 * Service contract over stored Modbus RTU devices: add one and get a string back, update the whole
 * device or just its type, delete, and read one, a list or a count by string parameter.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.P500.Entity;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Dao;

namespace PelmeDor.P500.Service
{
    public interface IModbusRTUDeviceService
    {
        string AddDevice(JToken param);
        void UpdateDevice(JToken param);
        void UpdateDeviceType(JToken param);
        void DeleteDevice(string param);
        JToken GetDevice(string param);
        JArray GetDeviceList(string param);
        int GetDeviceCount(string param);
    }
}
