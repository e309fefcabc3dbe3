/*
 * Declares GetModule, which takes one JToken and returns one JToken, so data crosses this contract
 * as untyped JSON both ways.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetFixedPortSubModuleBHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetFixedPortSubModuleBHardwareService
    {
        JToken GetModule(JToken param);
    }
}
