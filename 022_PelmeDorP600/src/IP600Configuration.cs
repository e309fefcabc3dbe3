/*
 * Describes the shared configuration surface for the P600 code. It holds the raw JSON
 * configuration, names and paths for the configuration and the resource, the PLC and processor
 * types, the project action, the simulation flag, the user role and the language, and references
 * to helper objects for language, the GUI stack and logging. Settable members can be changed by
 * any holder of the interface.
 */
namespace PelmeDor.P600
{
    using PelmeDor;
    using Newtonsoft.Json.Linq;
    using TorvoLin;

    public interface IP600Configuration
    {
        /// <summary>
        /// This is the whole configuration as one JSON token. Because it has a setter, it can be
        /// replaced at any time.
        /// </summary>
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
        /// ProductFamily and every path property from here through P600CommonDataPath have only
        /// getters. Callers can read them but cannot assign them through this interface.
        /// </summary>
        string ProductFamily { get; }

        string DataPath { get; }

        string P600DataPath { get; }

        string ProjectDataPath { get; }

        string P600ProjectDataPath { get; }

        string CommonDataPath { get; }

        string P600CommonDataPath { get; }

        ILanguageHelper LanguageHelper { get; set; }

        IGUIStack GUIStack { get; set; }

        ILoggerGUIProxy LoggerGUI { get; set; }

        IMULTIPROGBridge MULTIPROG { get; set; }

        IMULTIPROGLogger MULTIPROGLogger { get; set; }
    }
}
