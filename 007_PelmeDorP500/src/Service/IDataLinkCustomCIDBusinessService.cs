/*
 * Declares the CI add-by-name call, taking JSON and returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCustomCIDBusinessService
    {
        string AddCustomCIByName(JToken param);
    }
}
