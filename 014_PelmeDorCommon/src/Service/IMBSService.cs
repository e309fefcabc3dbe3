/*
 * Declares adding, enabling, deleting and reading an MBS, where reading works either by its own
 * key or by a parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSService
    {
        /// <summary>
        /// Adding an MBS returns a string.
        /// </summary>
        string AddMBS(JToken param);

        void UpdateEnable(JToken param);

        void DeleteMBS(string param);

        JToken GetMBS(string param);

        JToken GetMBSByParentId(string param);
    }
}
