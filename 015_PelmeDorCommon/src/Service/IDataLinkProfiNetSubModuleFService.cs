/*
 * One-method service contract: DeleteModuleList takes a single string and returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSubModuleFServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetSubModuleFService
    {
        /// <summary>
        /// No result is returned, and this declaration fixes no format for the string.
        /// </summary>
        void DeleteModuleList(string param);
    }
}
