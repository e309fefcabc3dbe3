/*
 * Declares two void update methods, one for input counts and one for output counts, each taking a
 * JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetDataLengthPresetService
    {
        void UpdateInputLengthCount(JToken param);

        void UpdateOutputLengthCount(JToken param);
    }
}
