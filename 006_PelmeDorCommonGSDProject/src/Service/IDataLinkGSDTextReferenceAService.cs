/*
 * Declares one operation that adds a reference from a JToken and returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDTextReferenceAService
    {
        string AddReference(JToken param);
    }
}
