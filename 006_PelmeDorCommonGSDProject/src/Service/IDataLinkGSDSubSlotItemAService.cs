/*
 * Declares adding items either as a JArray batch or as one JToken, each paired with a parameter
 * token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDSubSlotItemAService
    {
        void AddItemList(JToken addItemListParam, JArray itemJArray);
        void AddItem(JToken addItemParam, JToken itemJToken);
    }
}
