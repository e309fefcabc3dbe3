/*
 * Holds the UseStorageArea switch, registered under the configuration name ModBusConfiguration.
 * The flag reads false unless something sets it.
 */
using Mimevan.Tools.Config.Local;

namespace PelmeDor.Common.Impl {

    [AppConfig(Name = "ModBusConfiguration", Type = typeof(IModBusConfiguration))]
    public class ModBusConfigurationImpl : IModBusConfiguration {

        private bool _UseStorageArea = false;

        [AppConfig(Name = "UseStorageArea")]
        public bool UseStorageArea {
            get {
                return _UseStorageArea;
            }
            set {
                _UseStorageArea = value;
            }
        }
    }
}
