/*
 * Declares create, read and delete operations for MAU type items, including lookup of an item by a
 * value token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDMAUTypeItemService
    {
        string AddItem(JToken param);
        JArray GetItemList(string param);
        JToken GetItem(string param);
        JToken GetItemByValue(JToken param);
        void DeleteItemList(string param);
    }
}
