/*
 * Declares listing bit data items as a JArray from one string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDBitDataBBusinessService
    {
        JArray GetItemList(string param);
    }
}
