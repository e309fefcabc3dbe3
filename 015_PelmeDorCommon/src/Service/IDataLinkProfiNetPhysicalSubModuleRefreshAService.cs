/*
 * Declares UpdateModule, which receives updateModuleParam and moduleJToken as two JSON tokens and
 * returns nothing; its signature matches the other RefreshA service contracts here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetPhysicalSubModuleRefreshAServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetPhysicalSubModuleRefreshAService
    {
        void UpdateModule(JToken updateModuleParam, JToken moduleJToken);
    }
}
