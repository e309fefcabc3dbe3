/*
 * Reads the configured P500 PLC device brands: the full list, or the one matching a given value.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using static TorvoLin.Common.TATK.TATKConfiguration;

namespace PelmeDor.P500.Service
{
    public interface IP500PLCDeviceBrandConfigService
    {
        JArray GetBrandList();
        JToken GetBrandByValue(string param);
    }
}
