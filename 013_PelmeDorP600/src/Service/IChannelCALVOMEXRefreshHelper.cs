/*
 * Declares a variable update taking a JSON token, with no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelCALVOMEXRefreshHelper
    {
        void UpdateVariable(JToken param);
    }
}
