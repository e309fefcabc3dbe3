/*
 * Declares one void method taking a JToken; the update is keyed by a parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetCPUETHPortBService
    {
        void UpdatePortByParentId(JToken param);
    }
}
