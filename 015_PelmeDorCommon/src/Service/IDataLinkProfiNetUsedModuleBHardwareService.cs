/*
 * Declares GetModule, which maps one JSON token to one JSON token, identical in signature to the
 * UsedModuleA hardware contract.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetUsedModuleBHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetUsedModuleBHardwareService
    {
        JToken GetModule(JToken param);
    }
}
