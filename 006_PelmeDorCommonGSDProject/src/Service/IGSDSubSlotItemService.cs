/*
 * Declares create, read and delete operations for subslot items, including lookup by a subslot
 * number token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDSubSlotItemService
    {
        string AddItem(JToken param);

        JArray GetItemList(string param);

        JToken GetItem(string param);

        JToken GetItemBySubSlotNumber(JToken param);

        void DeleteItemList(string param);
    }
}
