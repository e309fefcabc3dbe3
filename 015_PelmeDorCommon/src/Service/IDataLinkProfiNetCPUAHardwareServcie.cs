/*
 * Declares a single query, GetCPUByName, that maps one String argument to a JToken. Callers get
 * untyped JSON back rather than a typed object.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Xml;
using PelmeDor.Common.XML;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetCPUAHardwareServcieImpl.
    /// </summary>
    public interface IDataLinkProfiNetCPUAHardwareServcie
    {
        JToken GetCPUByName(String param);
    }
}
