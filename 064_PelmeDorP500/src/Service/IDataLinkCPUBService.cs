/*
 * Contract with a single string-keyed, void DeleteCPU.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCPUBService
    {
        void DeleteCPU(string param);
    }
}
