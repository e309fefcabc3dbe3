/*
 * Declares a group add taking a JSON token, with no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupATGVMHelper
    {
        void AddGroup(JToken param);
    }
}
