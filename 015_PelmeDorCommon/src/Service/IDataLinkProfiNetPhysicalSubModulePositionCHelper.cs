/*
 * Declares AllocPosition with a JSON token parameter and a void result, so whatever it does is
 * visible only through side effects.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetPhysicalSubModulePositionCHelperImpl.
    /// </summary>
    public interface IDataLinkProfiNetPhysicalSubModulePositionCHelper
    {
        void AllocPosition(JToken param);
    }
}
