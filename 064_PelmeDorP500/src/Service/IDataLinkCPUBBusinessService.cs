/*
 * Business contract with a single string-keyed, void DeleteCPU.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCPUBBusinessService
    {
        void DeleteCPU(string param);
    }
}
