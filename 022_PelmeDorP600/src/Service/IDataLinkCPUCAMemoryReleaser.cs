/*
 * Declares one lookup that returns a group as JSON, given a JSON token.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkCPUCAMemoryReleaser
    {
        JToken GetGroup(JToken param);
    }
}
