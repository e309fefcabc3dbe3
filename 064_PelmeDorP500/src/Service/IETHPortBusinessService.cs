/*
 * Business contract with one void UpdatePortList taking a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IETHPortBusinessService
    {
        void UpdatePortList(JArray param);
    }
}
