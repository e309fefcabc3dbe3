/*
 * Declares freeing a group described by a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupEMemoryReleaser
    {
        void FreeGroup(JToken param);
    }
}
