/*
 * Declares port listing by a string or by a port type name, plus a lookup of one port by path;
 * each result is JSON.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSCOMPortViewService
    {
        JArray GetPortList(string param);

        JArray GetPortListByPortTypeName(JToken param);

        JToken GetPortByPath(JToken param);
    }
}
