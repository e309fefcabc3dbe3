/*
 * Declares the CI list read and a single-CI read keyed by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICustomCIHardwareService
    {
        JArray GetCIList();
        JToken GetCI(string param);
    }
}
