/*
 * Contract with one method, UpdatePortList, taking a JSON array rather than a single token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface ITransportETHPortBBusinessService
    {
        void UpdatePortList(JArray param);
    }
}
