/*
 * Declares a group update taking a JSON token, with no result.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Service
{
    public interface IChannelGroupCALVOMEXRefreshHelper
    {
        void UpdateGroup(JToken param);
    }
}
