/*
 * Declares one operation that adds a reference from a JToken and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDValueReferenceAService
    {
        string AddReference(JToken param);
    }
}
