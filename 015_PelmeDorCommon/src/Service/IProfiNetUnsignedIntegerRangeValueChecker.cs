/*
 * Declares a Check over a JSON token that returns a string rather than a boolean.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetUnsignedIntegerRangeValueChecker
    {
        string Check(JToken param);
    }
}
