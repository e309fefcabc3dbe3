/*
 * One-method service contract: GetModule maps a Newtonsoft JSON token to another JSON token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetFixedSubModuleAHardwareServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetFixedSubModuleAHardwareService
    {
        /// <summary>
        /// This declaration fixes no keys for either the argument or the returned token.
        /// </summary>
        JToken GetModule(JToken param);
    }
}
