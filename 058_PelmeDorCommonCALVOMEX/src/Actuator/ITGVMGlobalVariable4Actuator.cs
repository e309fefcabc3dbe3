/*
 * Declares the three global-variable refresh operations: refresh everything, refresh one group, or
 * refresh a list of groups.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Actuator
{
    public interface ITGVMGlobalVariable4Actuator
    {
        void RefreshVariableList();

        void RefreshVariableListByGroupId(string param);

        void RefreshVariableListByGroupIdList(JArray param);
    }
}
