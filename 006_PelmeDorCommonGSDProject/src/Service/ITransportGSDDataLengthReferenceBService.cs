/*
 * Declares returning an integer length for a category given as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDDataLengthReferenceBService
    {
        int GetLengthByCategory(JToken param);
    }
}
