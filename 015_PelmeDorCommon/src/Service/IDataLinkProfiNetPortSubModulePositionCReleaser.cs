/*
 * One-method service contract: FreePosition takes a Newtonsoft JSON token and returns nothing.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetPortSubModulePositionCReleaserImpl.
    /// </summary>
    public interface IDataLinkProfiNetPortSubModulePositionCReleaser
    {
        /// <summary>
        /// No result comes back, and the token's keys are not fixed by this declaration.
        /// </summary>
        void FreePosition(JToken param);
    }
}
