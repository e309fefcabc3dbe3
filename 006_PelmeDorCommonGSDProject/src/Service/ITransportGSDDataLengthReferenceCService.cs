/*
 * Declares reading a data length reference by data argument from a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDDataLengthReferenceCService
    {
        JToken GetReferenceByDataId(JToken param);
    }
}
