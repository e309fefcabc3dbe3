/*
 * Declares AddLOCList, which takes a JSON token and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Remoter
{
    public interface ILOCRemoter
    {
        void AddLOCList(JToken param);
    }
}
