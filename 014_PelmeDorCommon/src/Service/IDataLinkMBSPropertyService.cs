/*
 * Declares adding a property from a JToken and deleting properties by a parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSPropertyService
    {
        void AddProperty(JToken param);

        void DeletePropertyByParentId(string param);
    }
}
