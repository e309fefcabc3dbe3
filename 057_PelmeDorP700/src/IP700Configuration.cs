/*
 * Shared configuration contract holding the loaded config JSON, resource and configuration names
 * and paths, PLC and processor types, user role, language and simulation flag. It also holds
 * handles to the GUI, logging, language and MULTIPROG helpers. The product family and every data
 * path are get-only, so callers can read them but cannot assign them.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.P700;
using TorvoLin;

namespace PelmeDor.P700
{
    public interface IP700Configuration
    {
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
        string ProductFamily { get; }
        string DataPath { get; }
        string P700DataPath { get; }
        string ProjectDataPath { get; }
        string P700ProjectDataPath { get; }
        string CommonDataPath { get; }
        string P700CommonDataPath { get; }

        ILanguageHelper LanguageHelper { get; set; }
        IGUIStack GUIStack { get; set; }
        IGUITask GUITask { get; set; }
        ILoggerGUIProxy LoggerGUI { get; set; }
        IMULTIPROGBridge MULTIPROG { get; set; }
        IMULTIPROGLogger MULTIPROGLogger { get; set; }
    }
}
