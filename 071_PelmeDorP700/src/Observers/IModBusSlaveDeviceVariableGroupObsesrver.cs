/*
 * Observer contract for ModBus slave variable group changes, in which the new group and a cancel
 * flag are passed by reference so the implementer can alter them.
 */
using SYRITIALib;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P700.Observers
{
    public interface IModBusSlaveDeviceVariableGroupObsesrver
    {
        void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref Boolean Cancel);
    }
}
