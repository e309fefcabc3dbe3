/*
 * Declares AddModule with one JSON token rather than two, returning a string;
 * PortSubModuleCService declares the same signature.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetPortSubModuleCBusinessServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetPortSubModuleCBusinessService
    {
        string AddModule(JToken param);
    }
}
