/*
 * Declares the business-side refresh operations: refresh all global variables, those of one group
 * id, or those of a JArray of group ids.
 */
using Newtonsoft.Json.Linq;
using System.Runtime.Remoting.Messaging;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface ITGVMGlobalVariable4BusinessService
    {
        void RefreshVariableList();

        void RefreshVariableListByGroupId(string param);

        void RefreshVariableListByGroupIdList(JArray param);
    }
}
