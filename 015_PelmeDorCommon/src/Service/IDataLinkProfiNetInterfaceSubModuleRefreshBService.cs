/*
 * Declares UpdateModuleList, a void operation that receives its whole input as a single JToken
 * rather than a JArray.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetInterfaceSubModuleRefreshBServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetInterfaceSubModuleRefreshBService
    {
        void UpdateModuleList(JToken param);
    }
}
