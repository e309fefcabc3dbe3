/*
 * Declares AddDevice, which takes addDeviceParam and deviceJToken as two JSON tokens and returns a
 * string; the SlaveDeviceE contract declares the identical signature.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSlaveDeviceAServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetSlaveDeviceAService
    {
        string AddDevice(JToken addDeviceParam, JToken deviceJToken);
    }
}
