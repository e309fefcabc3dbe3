/*
 * LOC operations: add returns a string; delete, get, list and count each take a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ILOCService
    {
        string AddLOC(JToken param);
        void DeleteLOC(string param);
        JToken GetLOC(string param);
        JArray GetLOCList(string param);
        int GetLOCCount(string param);
    }
}
