/*
 * Address lookups: an int address from JSON, pointer and group ids, and an absolute address by id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IPresentationLOCMemoryHelper
    {
        int GetAddress(JToken param);
        string GetPointerId(JToken param);
        string GetGroupId(JToken param);
        int GetAbsoluteAddress(string param);
    }
}
