/*
 * Pre-change variable hook given the old JSON; its ref arguments allow rewriting or cancelling.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Observers
{
    public interface IChannelVariableObserver
    {
        void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel);
    }
}
