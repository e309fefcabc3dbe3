/*
 * Declares GetModule, a query that takes a JToken and returns a JToken, so both the request and
 * the result pass as untyped JSON.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetModuleAHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetModuleAHardwareService
    {
        JToken GetModule(JToken param);
    }
}
