/*
 * Declares a one-argument AddDevice that takes a single JSON token and returns a string, unlike
 * the two-token forms in SlaveDeviceA and E.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSlaveDeviceCServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetSlaveDeviceCService
    {
        string AddDevice(JToken param);
    }
}
