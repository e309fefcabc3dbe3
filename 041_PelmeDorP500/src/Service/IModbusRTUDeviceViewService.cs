/*
 * Reads Modbus RTU device views as JSON: one device by key, or a list by parent id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service
{
    public interface IModbusRTUDeviceViewService
    {
        JToken GetDevice(string param);
        JArray GetDeviceListByParentId(string param);
    }
}
