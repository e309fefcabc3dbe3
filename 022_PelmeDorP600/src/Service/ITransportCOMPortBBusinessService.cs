/*
 * Declares one operation that updates several COM ports given as a JSON array.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface ITransportCOMPortBBusinessService
    {
        void UpdatePortList(JArray param);
    }
}
