/*
 * Adds a JArray of LOC entries with parameters; deletes a list by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCDService
    {
        void AddLOCList(JToken addLOCListParam, JArray locJArray);
        void DeleteLOCList(string param);
    }
}
