/*
 * Declares reading a parameter record data item as a JToken from a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDParameterRecordDataItemBBusinessService
    {
        JToken GetItem(string param);
    }
}
