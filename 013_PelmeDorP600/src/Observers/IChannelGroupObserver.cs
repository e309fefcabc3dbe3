/*
 * Pre-change hook; ref parameters let implementations replace the new VariableGroup or set Cancel.
 */
using Newtonsoft.Json.Linq;
using SYRITIALib;

namespace PelmeDor.P600.Observers
{
    public interface IChannelGroupObserver
    {
        void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel);
    }
}
