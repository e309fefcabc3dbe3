/*
 * Declares a CI add call, which takes a JSON token and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCustomCICService
    {
        void AddCI(JToken param);
    }
}
