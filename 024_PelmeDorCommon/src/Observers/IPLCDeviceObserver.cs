/*
 * A before-change hook whose ref parameters let an implementation replace the new group or cancel
 * the change.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Observers
{
    public interface IPLCDeviceObserver
    {
        void BeforeChange(JToken oldGroupJToken, ref SYRITIALib.VariableGroup NewVariableGroup, ref bool Cancel);
    }
}
