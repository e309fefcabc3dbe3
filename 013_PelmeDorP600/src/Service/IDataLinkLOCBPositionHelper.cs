/*
 * Contract whose one method maps a string argument to a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkLOCBPositionHelper
    {
        JToken GetPosition(string param);
    }
}
