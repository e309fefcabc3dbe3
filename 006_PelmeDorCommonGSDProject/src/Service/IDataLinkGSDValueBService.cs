/*
 * Declares void deletion of a value list by a string or of a single value by a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDValueBService
    {
        void DeleteValueList(string param);
        void DeleteValue(JToken param);

    }
}
