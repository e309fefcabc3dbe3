/*
 * A before-change hook whose ref parameters let an implementation replace the new variable or
 * cancel.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Observers
{
    public interface IPLCVariableObserver
    { 
        void BeforeChange(JToken oldVariableJToken, ref SYRITIALib.Variable NewVariable, ref bool Cancel);
    }
}
