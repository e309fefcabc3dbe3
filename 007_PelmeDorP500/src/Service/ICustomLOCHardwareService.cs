/*
 * Declares the LOC list read and a single-LOC read keyed by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICustomLOCHardwareService
    {
        JArray GetLOCList();
        JToken GetLOC(string param);
    }
}
