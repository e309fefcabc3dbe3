/*
 * Declares GetModuleListByReference, which takes one JToken and returns a JArray. The caller
 * receives a list of JSON entries rather than a single token.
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
    /// Declared from its implementation DataLinkProfiNetFixedModuleCHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetFixedModuleCHardwareService
    {
        JArray GetModuleListByReference(JToken param);
    }
}
