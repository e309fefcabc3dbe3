/*
 * Business-layer contract for P500 PLC devices: add returns a string, update takes JSON, and
 * delete takes a string parameter.
 */
using System;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P500.Service
{
    public interface IP500PLCDeviceBusinessService
    {
        string AddDevice(JToken param);
        void UpdateDevice(JToken param);
        void DeleteDevice(string param);
    }
}
