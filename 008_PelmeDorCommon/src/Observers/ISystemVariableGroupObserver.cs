/*
 * Declares a hook that receives the old group as a JToken and a new VariableGroup by ref; anything
 * it assigns to the ref Cancel flag reaches the caller.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Observers
{
    public interface ISystemVariableGroupObserver
    {
        void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel);
    }
}
