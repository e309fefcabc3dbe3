/*
 * Declares one operation that adds a group from JSON, with no result.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkCPUABMemoryHelper
    {
        void AddGroup(JToken param);
    }
}
