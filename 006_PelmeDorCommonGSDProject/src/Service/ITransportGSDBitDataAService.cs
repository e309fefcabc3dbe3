/*
 * Declares reading one bit data item as a JToken from a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDBitDataAService
    {
        JToken GetItem(JToken param);
    }
}
