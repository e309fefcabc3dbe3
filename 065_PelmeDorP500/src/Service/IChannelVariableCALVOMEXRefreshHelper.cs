using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// Refreshes a variable through the CALVOMEX helper.
    /// </summary>
    public interface IChannelVariableCALVOMEXRefreshHelper
    {
        void UpdateVariable(JToken param);
    }
}
