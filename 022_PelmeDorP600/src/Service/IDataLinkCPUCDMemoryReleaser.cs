/*
 * Declares one operation that deletes a list of groups given as a JSON token.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkCPUCDMemoryReleaser
    {
        void DeleteGroupList(JToken param);
    }
}
