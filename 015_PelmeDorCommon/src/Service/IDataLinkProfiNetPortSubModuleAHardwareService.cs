/*
 * Declares GetModule, a single call from one JSON token to another; unlike the GetModuleList
 * contracts, it returns one token instead of a JArray.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Security.Cryptography;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetPortSubModuleAHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetPortSubModuleAHardwareService
    {
        JToken GetModule(JToken param);
    }
}
