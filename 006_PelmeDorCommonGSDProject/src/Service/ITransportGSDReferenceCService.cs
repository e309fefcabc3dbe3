/*
 * Declares finding a reference by parent and GSD id, both passed as strings.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDReferenceCService
    {
        JToken GetReferenceByGSDId(string parentId, string gsdId);
    }
}
