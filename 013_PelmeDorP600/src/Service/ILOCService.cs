/*
 * Contract mapping a token to a string, taking a string in a void method, and mapping strings to
 * JSON tokens twice.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface ILOCService
    {
        string AddLOC(JToken param);

        void DeleteLOC(string param);

        JToken GetLOC(string param);

        JToken GetLOCByParentId(string param);
    }
}
