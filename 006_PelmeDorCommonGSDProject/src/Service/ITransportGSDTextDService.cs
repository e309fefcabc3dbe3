/*
 * Declares resolving text from a reference given as a string, returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDTextDService
    {
        string GetTextByReference(string param);
    }
}
