/*
 * Reads the configured P500 PLC device types: a list for a string parameter, or one type found by
 * name.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.P500.Service
{
    public interface IP500PLCDeviceTypeConfigService
    {
        JArray GetDeviceTypeList(string param);
        JToken GetDeviceTypeByName(JToken param);
    }
}
