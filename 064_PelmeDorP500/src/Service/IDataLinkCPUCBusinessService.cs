/*
 * Business contract whose AddCPUByName takes a string and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCPUCBusinessService
    {
        void AddCPUByName(string param);
    }
}
