/*
 * Declares storage-area operations. AddStorageArea returns a string, and UpdateStorageArea takes a
 * JToken. The single and list deletes and gets take strings, and GetStorageAreaByName takes a
 * JToken. Single entries come back as JToken and lists as JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCStorageAreaService
    {
        string AddStorageArea(JToken param);
        void UpdateStorageArea(JToken param);
        void DeleteStorageArea(string param);
        void DeleteStorageAreaList(string param);
        JToken GetStorageArea(string param);
        JArray GetStorageAreaList(string param);
        JToken GetStorageAreaByName(JToken param);
    }
}
