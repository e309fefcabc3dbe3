/*
 * Declares GetModuleList, which takes a single string and returns a JArray, giving the caller a
 * list of JSON entries to iterate.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetFixedModuleDHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetFixedModuleDHardwareService
    {
        JArray GetModuleList(string param);
    }
}
