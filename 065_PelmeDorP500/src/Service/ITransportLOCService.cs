/*
 * Another DeleteLOC contract that takes a string and has no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ITransportLOCService
    {
        void DeleteLOC(string param);
    }
}
