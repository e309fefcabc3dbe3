/*
 * Declares a hook that receives the old group as JSON; the ref arguments let an implementation
 * replace the new group or set Cancel, and the caller sees the change.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Observers
{
    public interface ISytavikMQTTSystemTopicObserver
    {
        void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel);
    }
}
