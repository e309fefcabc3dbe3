/*
 * Declares a lookup that takes a JToken parameter and returns a port as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkMBSCOMPortHelper
    {
        JToken GetPortByPath(JToken param);
    }
}
