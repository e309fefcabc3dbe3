/*
 * Declares one operation that adds a list of groups from a JSON token.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkCPUCAMemoryHelper
    {
        void AddGroupList(JToken param);
    }
}
