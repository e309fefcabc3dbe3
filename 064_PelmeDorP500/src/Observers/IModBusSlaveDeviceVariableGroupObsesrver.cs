/*
 * Observer contract called with an old group JToken before a change happens.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Observers
{
    public interface IModBusSlaveDeviceVariableGroupObsesrver
    {
        /// <summary>
        /// Both trailing parameters are passed by ref, so an implementation can replace the new
        /// VariableGroup and set Cancel, and the caller sees those values.
        /// </summary>
        void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel);
    }
}
