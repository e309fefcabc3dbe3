/*
 * Contract with one void method that takes a single string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkLOCCOMProtocolBService
    {
        void DeleteProtocolList(string param);
    }
}
