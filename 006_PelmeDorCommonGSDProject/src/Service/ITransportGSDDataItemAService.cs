/*
 * Declares reading one data item as a JToken from a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDDataItemAService
    {
        JToken GetItem(JToken param);
    }
}
