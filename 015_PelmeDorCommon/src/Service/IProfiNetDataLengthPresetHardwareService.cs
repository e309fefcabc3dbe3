/*
 * Declares a lookup that fetches a preset JSON token by a parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetDataLengthPresetHardwareService
    {
        JToken GetPresetByParentId(string param);
    }
}
