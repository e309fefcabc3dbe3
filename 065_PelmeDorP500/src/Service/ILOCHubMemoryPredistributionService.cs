/*
 * Hub memory predistribution, plus adding a pointer (which returns a string id) and a group.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ILOCHubMemoryPredistributionService
    {
        void Predistribution(JToken param);
        string AddPointer(JToken param);
        void AddGroup(JToken param);
    }
}
