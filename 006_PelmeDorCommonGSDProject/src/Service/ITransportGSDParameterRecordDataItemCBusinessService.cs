/*
 * Declares listing parameter record data items as a JArray from a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDParameterRecordDataItemCBusinessService
    {
        JArray GetItemList(string param);
    }
}
