/*
 * Declares two operations: adding from a JSON token, and deleting by a parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkModBusPropertyService
    {
        void AddProperty(JToken param);

        void DeletePropertyByParentId(string param);
    }
}
