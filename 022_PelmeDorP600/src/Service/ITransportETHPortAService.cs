/*
 * Contract with one method, UpdatePort, taking a JSON token; implementations decide what it
 * updates.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface ITransportETHPortAService
    {
        void UpdatePort(JToken param);
    }
}
