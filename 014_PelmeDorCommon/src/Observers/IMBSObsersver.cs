/*
 * Defines a pre-change hook that gets the old group as a JToken and may replace the new
 * VariableGroup or set the cancel flag, both passed by reference.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Observers
{
    public interface IMBSObsersver
    {
        void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel);
    }
}
