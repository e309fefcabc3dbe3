/*
 * Declares add, update, delete and get operations for a reference, where every operation except
 * add is keyed by a parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSRTUReferenceService
    {
        /// <summary>
        /// Adding a reference returns a string, unlike the update and delete methods, which return
        /// nothing.
        /// </summary>
        string AddReference(JToken param);

        void UpdateReferenceByParentId(JToken param);

        void DeleteReferenceByParentId(string param);

        JToken GetReferenceByParentId(string param);
    }
}
