/*
 * Declares one update of a reference, keyed by a parent id carried in a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportMBSRTUReferenceService
    {
        void UpdateReferenceByParentId(JToken param);
    }
}
