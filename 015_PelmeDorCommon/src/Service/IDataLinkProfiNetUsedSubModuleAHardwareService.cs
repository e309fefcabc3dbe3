using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetUsedSubModuleAHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetUsedSubModuleAHardwareService
    {
        JToken GetModule(JToken param);
    }
}
