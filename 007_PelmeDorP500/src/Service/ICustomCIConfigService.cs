/*
 * Declares the CI template read, returning a JSON token with no input.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICustomCIConfigService
    {
        JToken GetCITemplate();
    }
}
