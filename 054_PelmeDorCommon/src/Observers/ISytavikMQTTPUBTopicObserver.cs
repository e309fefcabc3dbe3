/*
 * Declares a hook that receives the old group as JSON; because the later arguments are ref, an
 * implementation can replace the new group or set Cancel, and the caller sees the change.
 */
using Newtonsoft.Json.Linq;
using SYRITIALib;


namespace PelmeDor.Common.Observers
{
    public interface ISytavikMQTTPUBTopicObserver
    {
        void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel);
    }
}
