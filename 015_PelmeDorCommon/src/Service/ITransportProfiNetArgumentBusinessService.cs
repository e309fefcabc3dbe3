/*
 * Declares a void update of an argument list, passed as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetArgumentBusinessService
    {
        void UpdateArgumentList(JArray param);
    }
}
