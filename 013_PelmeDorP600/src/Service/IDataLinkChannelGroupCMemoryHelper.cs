/*
 * Declares pointer allocation driven by a JSON token, returning nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupCMemoryHelper
    {
        void AllocPointer(JToken param);
    }
}
