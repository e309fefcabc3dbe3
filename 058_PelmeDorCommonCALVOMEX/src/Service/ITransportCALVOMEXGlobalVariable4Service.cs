/*
 * Declares the transport-side refresh operations with the same three forms: refresh all, refresh
 * by one group id string, or refresh by a JArray of group ids.
 */
using Newtonsoft.Json.Linq;
using System.Runtime.Remoting.Messaging;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface ITransportCALVOMEXGlobalVariable4Service
    {
        void RefreshVariableList();

        void RefreshVariableListByGroupId(string param);

        void RefreshVariableListByGroupIdList(JArray param);
    }
}
