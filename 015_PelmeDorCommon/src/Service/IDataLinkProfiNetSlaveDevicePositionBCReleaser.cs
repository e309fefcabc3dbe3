/*
 * One-method service contract: FreePosition takes a Newtonsoft JSON token and has a void return.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSlaveDevicePositionBCReleaserImpl.
    /// </summary>
    public interface IDataLinkProfiNetSlaveDevicePositionBCReleaser
    {
        /// <summary>
        /// Callers get no result back, and this declaration leaves the token's keys open.
        /// </summary>
        void FreePosition(JToken param);
    }
}
