/*
 * Contract with one method, UpdatePortList, taking a JSON array; its signature matches the
 * business-service variant.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface ITransportETHPortBService
    {
        void UpdatePortList(JArray param);

    }
}
