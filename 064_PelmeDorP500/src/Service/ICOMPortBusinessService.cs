/*
 * Business contract with a single void UpdatePort taking a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICOMPortBusinessService
    {
        void UpdatePort(JToken param);
    }
}
