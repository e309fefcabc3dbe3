/*
 * DeleteLOC takes a string parameter and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ITransportLOCBusinessService
    {
        void DeleteLOC(string param);
    }
}
