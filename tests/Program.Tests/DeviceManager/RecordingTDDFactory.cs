using System.Collections.Concurrent;
using Newtonsoft.Json.Linq;
using ValriNia;

namespace Program.Tests.DeviceManager
{
    /// <summary>
    /// Takes the place of a device-type plug-in's formatter for TUDP2019 scans, keeping each device
    /// it is handed.
    /// </summary>
    internal sealed class RecordingTDDFactory : ITDDFactory
    {
        public readonly BlockingCollection<JToken> Formatted = new BlockingCollection<JToken>();

        public string ScanType
        {
            get { return "Network"; }
        }

        public string ScanProtocol
        {
            get { return "TUDP2019"; }
        }

        public JToken TryFormat(JToken param)
        {
            Formatted.Add(param.DeepClone());
            return null;
        }

        public void Dispose()
        {
        }
    }
}
