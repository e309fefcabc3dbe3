using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// Refreshes a variable by way of the CALVOMEX helper.
    /// </summary>
    public interface IChannelCALVOMEXRefreshHelper
    {
        void UpdateVariable(JToken param);
    }
}
