/*
 * Declares filtering a position array against a slot array, which yields a new JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSubModulePositionFilter
    {
        JArray FilterFreePositionList(JArray positionJArray, JArray slotJArray);
    }
}
