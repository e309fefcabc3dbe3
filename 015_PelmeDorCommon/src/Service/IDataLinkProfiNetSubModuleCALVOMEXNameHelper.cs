/*
 * Declares GetName, which takes one string and returns a string, so no JSON types appear in its
 * signature.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System.Text;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetSubModuleCALVOMEXNameHelperImpl.
    /// </summary>
    public interface IDataLinkProfiNetSubModuleCALVOMEXNameHelper
    {
        string GetName(string param);
    }
}
