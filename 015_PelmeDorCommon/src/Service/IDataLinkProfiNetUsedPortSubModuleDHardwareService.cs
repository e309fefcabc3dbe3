/*
 * Contract for listing port submodules as a JArray from a string parameter.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetUsedPortSubModuleDHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetUsedPortSubModuleDHardwareService
    {
        /// <summary>
        /// Same string-in, JArray-out shape as the module D list contract.
        /// </summary>
        JArray GetModuleList(string param);
    }
}
