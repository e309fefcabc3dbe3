/*
 * Declares create, list and delete operations for bit data items, with deletion either singly or
 * by list.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDBitDataService
    {
        string AddItem(JToken param);

        JArray GetItemList(string param);

        void DeleteItemList(string param);

        void DeleteItem(string param);
    }
}
