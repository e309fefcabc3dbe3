/*
 * Pre-change channel hook; its ref parameters let it alter the new variable or cancel.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Observers
{
    public interface IChannelObserver
    {
        void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel);
    }
}
