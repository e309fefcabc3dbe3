/*
 * Declares add, update, delete and get operations for properties, where every operation except add
 * is keyed by a parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSPropertyService
    {
        /// <summary>
        /// Adding a property returns a string, unlike the update and delete methods, which return
        /// nothing.
        /// </summary>
        string AddProperty(JToken param);

        void UpdatePropertyByParentId(JToken param);

        void DeletePropertyByParentId(string param);

        JToken GetPropertyByParentId(string param);
    }
}
