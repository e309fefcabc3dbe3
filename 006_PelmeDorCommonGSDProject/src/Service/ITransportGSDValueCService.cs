/*
 * Declares finding a value by file and GSD id, both passed as strings.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDValueCService
    {
        JToken GetValueByGSDId(string fileId, string gsdId);
    }
}
