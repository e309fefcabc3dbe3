/*
 * Declares create, read and delete operations for data items, reading them singly or as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDDataItemService
    {
        string AddItem(JToken param);

        JArray GetItemList(string param);
        JToken GetItem(string param);

        void DeleteItem(string param);
    }
}
