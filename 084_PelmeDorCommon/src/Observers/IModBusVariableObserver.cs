/*
 * Declares a hook run before a variable changes; ref parameters let it replace the new variable or
 * cancel the change.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Observers
{
    public interface IModBusVariableObserver
    {
        void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel);
    }
}
