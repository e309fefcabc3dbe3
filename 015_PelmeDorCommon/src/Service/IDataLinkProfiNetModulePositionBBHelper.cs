/*
 * Declares GetPosition, which takes a plain string rather than a JToken and returns its result as
 * a JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetModulePositionBBHelperImpl.
    /// </summary>
    public interface IDataLinkProfiNetModulePositionBBHelper
    {
        JToken GetPosition(string param);
    }
}
