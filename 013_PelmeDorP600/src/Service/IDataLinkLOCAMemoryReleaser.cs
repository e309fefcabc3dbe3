/*
 * Contract whose one method maps a JSON token to another JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkLOCAMemoryReleaser
    {
        JToken GetPointer(JToken param);
    }
}
