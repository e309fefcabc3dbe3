/*
 * Declares a hook that receives the old variable as a JToken and a new Variable by ref; anything
 * it assigns to the ref Cancel flag reaches the caller.
 */
using Newtonsoft.Json.Linq;
using SYRITIALib;

namespace PelmeDor.Common.Observers
{
    public interface ISystemVariableObserver
    {
        void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel);
    }
}
