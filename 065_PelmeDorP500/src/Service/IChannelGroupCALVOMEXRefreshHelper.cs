using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// Refreshes a group by way of the CALVOMEX helper.
    /// </summary>
    public interface IChannelGroupCALVOMEXRefreshHelper
    {
        void UpdateGroup(JToken param);
    }
}
