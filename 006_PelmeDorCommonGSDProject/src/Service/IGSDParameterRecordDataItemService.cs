/*
 * Declares create, read and delete operations for parameter record data items, including lookup by
 * an index token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDParameterRecordDataItemService
    {
        string AddItem(JToken param);

        JArray GetItemList(string param);
        JToken GetItem(string param);

        JToken GetItemByIndex(JToken param);

        void DeleteItem(string param);
    }
}
