/*
 * LOC memory predistribution, with helpers to add a pointer (string result) and a group.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ILOCMemoryPredistributionService
    {
        void Predistribution(JToken param);
        string AddPointer(JToken param);
        void AddGroup(JToken param);
    }
}
