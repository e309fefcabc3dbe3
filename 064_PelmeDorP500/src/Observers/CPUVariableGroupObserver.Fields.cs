using Mimevan.Tools.App.Local;

namespace PelmeDor.P500.Observers
{
    /// <summary>
    /// The observers CPUVariableGroupObserver hands a changed group to, by its category; the Sytavik
    /// MQTT system group is a topic of the Sytavik MQTT.
    /// </summary>
    public partial class CPUVariableGroupObserver
    {
        [AppResource("SystemVariableGroupObserver")]
        public PelmeDor.Common.Observers.ISystemVariableGroupObserver SystemVariableGroupObserver;
        [AppResource("DefaultMQTTPUBTopicObserver")]
        public PelmeDor.Common.Observers.IDefaultMQTTPUBTopicObserver DefaultMQTTGroupObserver;
        [AppResource("SytavikMQTTPUBTopicObserver")]
        public PelmeDor.Common.Observers.ISytavikMQTTPUBTopicObserver SytavikMQTTGroupObserver;
        [AppResource("SytavikMQTTPUBTopicObserver")]
        public PelmeDor.Common.Observers.ISytavikMQTTPUBTopicObserver SytavikMQTTSystemMQTTObserver;
        [AppResource("PLCDeviceObserver")]
        public PelmeDor.Common.Observers.IPLCDeviceObserver PLCDeviceGroupObserver;
        [AppResource("MBSObsersver")]
        public PelmeDor.Common.Observers.IMBSObsersver MBSObserver;
        [AppResource("ChannelGroupObserver")]
        public IChannelGroupObserver ChannelGroupObserver;
    }
}
