/*
 * Declares a hook that receives the old variable as JSON; the ref arguments let an implementation
 * replace the new variable or set Cancel, and the caller sees the change.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Observers
{
    public interface ISytavikMQTTVariableObserver
    {
        void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel);
    }
}
