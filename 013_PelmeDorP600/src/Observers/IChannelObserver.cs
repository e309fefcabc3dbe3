/*
 * Pre-change hook whose ref parameters let implementations swap the new Variable or cancel.
 */
using Newtonsoft.Json.Linq;
using SYRITIALib;

namespace PelmeDor.P600.Observers
{
    public interface IChannelObserver
    {
        void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel);
    }
}
