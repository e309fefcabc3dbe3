/*
 * Reads LOC data: the whole list, or one entry by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ILOCHardwareService
    {
        JArray GetLOCList();
        JToken GetLOC(string param);
    }
}
