/*
 * Contract for fetching one submodule as a JToken from a JToken parameter.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetUsedSubModuleBHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetUsedSubModuleBHardwareService
    {
        /// <summary>
        /// Returns a single token, not an array.
        /// </summary>
        JToken GetModule(JToken param);
    }
}
