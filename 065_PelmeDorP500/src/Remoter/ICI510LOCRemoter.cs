/*
 * Declares GetLOCList, which takes a JSON token and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Remoter
{
    public interface ICI510LOCRemoter
    {
        void GetLOCList(JToken param);
    }
}
