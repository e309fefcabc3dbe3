/*
 * Declares a boolean check of whether a value given as a JSON token is allowed.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetAllowedValueChecker
    {
        bool IsAllowed(JToken param);
    }
}
