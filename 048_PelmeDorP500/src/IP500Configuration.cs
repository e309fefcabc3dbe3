/*
 * Describes the P500 settings object: the raw Config token and the values unpacked from it, the
 * user and language settings, the read-only data folders, and the GUI and bridge helpers.
 * P500ConfigurationImpl fills the unpacked values when Config is assigned and works out the
 * read-only paths on first read.
 */
using Newtonsoft.Json.Linq;

using TorvoLin;

namespace PelmeDor.P500 {
    /// <summary>
    /// <para>P500配置</para>
    /// </summary>
    public interface IP500Configuration {
        JToken Config { get; set; }

        string ConfigurationName { get; set; }

        string ConfigurationPath { get; set; }

        string PlcType { get; set; }

        string ResourceName { get; set; }

        string ResourcePath { get; set; }

        string ProcessorType { get; set; }

        string ProjectAction { get; set; }

        bool IsSimulation { get; set; }

        int UserRole { get; set; }

        string Language { get; set; }

        /// <summary>
        /// Has no setter here, so callers of the interface cannot replace it.
        /// </summary>
        string ProductFamily { get; }

        string DataPath { get; }

        string P500DataPath { get; }

        string ProjectDataPath { get; }

        string P500ProjectDataPath { get; }

        string CommonDataPath { get; }

        string P500CommonDataPath { get; }

        ILanguageHelper LanguageHelper { get; set; }

        IGUIStack GUIStack { get; set; }

        IGUITask GUITask { get; set; }

        ILoggerGUIProxy LoggerGUI { get; set; }

        IMULTIPROGBridge MULTIPROG { get; set; }

        IMULTIPROGLogger MULTIPROGLogger { get; set; }
    }
}
