/*
 * Declares a status-variable pre-change hook whose ref parameters let implementers swap the new
 * Variable or set Cancel.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.XML;

namespace PelmeDor.P700.Observers
{
    public interface IChannelStatusVariableObserver
    {
        void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel);
    }
}
