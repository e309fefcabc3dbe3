/*
 * Defines a pre-change hook that gets the old variable as a JToken and may replace the new
 * Variable or set the cancel flag, both passed by reference.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Observers
{
    public interface IMBSVariableObserver
    {
        void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel);
    }
}
