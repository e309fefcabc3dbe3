/*
 * Declares looking up an assign entry by content from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDAssignDService
    {
        JToken GetAssignByContent(JToken param);
    }
}
