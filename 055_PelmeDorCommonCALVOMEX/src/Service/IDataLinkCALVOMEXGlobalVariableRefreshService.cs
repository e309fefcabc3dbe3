/*
 * Declares the single refresh call, which the controller exposes through its RefreshVariable
 * method.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// Backs "/CALVOMEX/Refresh/UpdateVariable".
    /// </summary>
    public interface IDataLinkCALVOMEXGlobalVariableRefreshService
    {
        void UpdateVariable(JToken param);
    }
}
