/*
 * Declares one void update keyed by a parent id inside the JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetSlaveETHPortService
    {
        void UpdatePortByParentId(JToken param);
    }
}
