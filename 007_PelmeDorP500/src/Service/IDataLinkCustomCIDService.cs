/*
 * Declares the CI add-by-name call, taking JSON plus a separate id-name string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCustomCIDService
    {
        string AddCustomCIByName(JToken addCIParam, string ciIdName);
    }
}
