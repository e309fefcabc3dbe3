/*
 * Holds the observer references of CPUVariableObserver, one per variable category, each filled by
 * the application container under the resource name in its AppResource attribute.
 */
using Mimevan.Tools.App.Local;

namespace PelmeDor.P500.Observers
{
    /// <summary>
    /// The observers CPUVariableObserver hands a changed variable to, by its category.
    /// </summary>
    public partial class CPUVariableObserver
    {
        [AppResource("SystemVariableObserver")]
        public PelmeDor.Common.Observers.ISystemVariableObserver SystemVariableObserver;
        [AppResource("DefaultMQTTVariableObserver")]
        public PelmeDor.Common.Observers.IDefaultMQTTVariableObserver DefaultMQTTVariableObserver;
        /// <summary>
        /// The Sytavik MQTT observers are separate resources from the default MQTT one, split into
        /// plain variables and system variables.
        /// </summary>
        [AppResource("SytavikMQTTVariableObserver")]
        public PelmeDor.Common.Observers.ISytavikMQTTVariableObserver SytavikMQTTVariableObserver;
        [AppResource("SytavikMQTTSystemVariableObserver")]
        public PelmeDor.Common.Observers.ISytavikMQTTSystemVariableObserver SytavikMQTTSystemVariableObserver;
        /// <summary>
        /// The field is named PLCVariableService but holds the PLC variable observer that the
        /// PLCVariableObserver resource supplies.
        /// </summary>
        [AppResource("PLCVariableObserver")]
        public PelmeDor.Common.Observers.IPLCVariableObserver PLCVariableService;
        [AppResource("MBSVariableObserver")]
        public PelmeDor.Common.Observers.IMBSVariableObserver MBSVariableObserver;
        [AppResource("ModBusVariableObserver")]
        public PelmeDor.Common.Observers.IModBusVariableObserver ModBusVariableObserver;
        /// <summary>
        /// Unlike the fields above, these two channel observer types are not qualified with the
        /// PelmeDor.Common namespace.
        /// </summary>
        [AppResource("ChannelObserver")]
        public IChannelObserver ChannelObserver;
        [AppResource("ChannelVariableObserver")]
        public IChannelVariableObserver ChannelVariableObserver;
    }
}
