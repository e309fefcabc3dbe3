/*
 * Declares a pre-change hook whose ref parameters let implementers replace the new group or set
 * Cancel.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Observers
{
    public interface IChannelGroupVariableGroupObserver
    {
        void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel);
    }
}
