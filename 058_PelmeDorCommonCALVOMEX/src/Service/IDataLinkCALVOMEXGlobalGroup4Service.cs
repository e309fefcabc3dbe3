/*
 * Declares read access to global groups: fetch the whole list as a JArray, or fetch one group from
 * a JSON query.
 */
using Newtonsoft.Json.Linq;
using System.Runtime.Remoting.Messaging;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface IDataLinkCALVOMEXGlobalGroup4Service
    {
        JArray GetGroupList();

        JToken GetGroup(JToken param);
    }
}
