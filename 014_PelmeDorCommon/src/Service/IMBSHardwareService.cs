/*
 * Declares one call, taking no arguments, that returns an MBS as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSHardwareService
    {
        JToken GetMBS();
    }
}
