/*
 * Declares finding a menu by parent and GSD id, both passed as strings.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDMenuCService
    {
        JToken GetMenuByGSDId(string parentId, string gsdId);
    }
}
