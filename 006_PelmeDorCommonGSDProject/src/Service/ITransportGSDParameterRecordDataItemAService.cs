/*
 * Declares reading a parameter record data item as a JToken from a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDParameterRecordDataItemAService
    {
        JToken GetItem(JToken param);
    }
}
