/*
 * Pre-change hook for groups; its ref parameters let it replace the new group or set Cancel.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Observers
{
    public interface IChannelGroupObserver
    {
        void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel);
    }
}
