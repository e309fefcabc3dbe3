/*
 * Holds the P600 application's settings and publishes each property to the configuration framework
 * under its attribute name. The Config setter unpacks named string fields and a simulation flag
 * from a JSON object into backing fields. Other members are plain settable values such as user
 * role and language, or references to shared services. Folder paths are computed on first read and
 * cached, and each P600 path is layered on the data, project or common path it names.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using TorvoLin;

namespace PelmeDor.P600.Impl
{
    [AppConfig(Name = "P600Configuration", Type = typeof(IP600Configuration))]
    public class P600ConfigurationImpl : IP600Configuration
    {
        /// <summary>
        /// Raw configuration JSON stored as assigned; the Config getter hands out copies of it.
        /// </summary>
        private JToken __Config;
        private string __ConfigurationName;
        private string __ConfigurationPath;

        private string __PlcType;
        private string __ResourceName;
        private string __ResourcePath;

        private string __ProcessorType;
        private string __ProjectAction;
        private bool __IsSimulation;

        /// <summary>
        /// Zero until set through UserRole.
        /// </summary>
        private int __UserRole;

        private string __Language;
        private string __ProductFamily;
        private string __DataPath;
        private string __P600DataPath;

        private string __ProjectDataPath;
        private string __P600ProjectDataPath;

        private string __CommonDataPath;
        private string __P600CommonDataPath;

        /// <summary>
        /// Service references passed in through the configuration framework and returned unchanged
        /// by their properties.
        /// </summary>
        private ILanguageHelper __LanguageHelper;
        private IGUIStack __GUIStack;
        private ILoggerGUIProxy __LoggerGUI;
        private IMULTIPROGBridge __MULTIPROG;
        private IMULTIPROGLogger __MULTIPROGLogger;

        public JToken Config
        {
            get
            {
                JToken config = null;

                if (__Config != null)
                {
                    // A deep clone lets callers edit the returned JSON without changing the stored
                    // configuration. A null configuration reads back as null.
                    config = __Config.DeepClone();
                }

                return config;
            }
            set
            {
                __Config = value;
                if (__Config != null)
                {
                    // Missing keys give null. For example, JSON without a Resource entry leaves
                    // ResourceName null, and a missing ResourcePath leaves nothing for
                    // ProjectDataPath to build on.
                    __ConfigurationName = __Config.Value<string>("Configuration");
                    __ConfigurationPath = __Config.Value<string>("ConfigurationPath");
                    __PlcType = __Config.Value<string>("PlcType");
                    __ResourceName = __Config.Value<string>("Resource");
                    __ResourcePath = __Config.Value<string>("ResourcePath");
                    __ProcessorType = __Config.Value<string>("ProcessorType");
                    __ProjectAction = __Config.Value<string>("Action");

                    // An explicit IsSimulation value wins. Otherwise the flag is derived from
                    // ProcessorType, and is false when ProcessorType is absent.
                    if (__Config["IsSimulation"] is JValue jValue)
                    {
                        // An explicit value overrides ProcessorType: {"IsSimulation": false,
                        // "ProcessorType": "CPU Simulation"} yields false.
                        __IsSimulation = jValue.Value<bool>();
                    }
                    else
                    {
                        // Contains is an ordinal, case-sensitive match, so ProcessorType "CPU
                        // Simulation" gives true while "cpu simulation" gives false.
                        __IsSimulation = __ProcessorType != null && __ProcessorType.Contains("Simulation");
                    }
                }
                else
                {
                    // Clearing the configuration resets only these string fields; IsSimulation
                    // keeps its last value.
                    __ConfigurationName = null;
                    __ConfigurationPath = null;

                    __PlcType = null;
                    __ResourceName = null;
                    __ResourcePath = null;

                    __ProcessorType = null;
                    __ProjectAction = null;
                }
            }
        }

        /// <summary>
        /// Each named setting can also be set on its own. Doing so changes only the backing field,
        /// so the JSON returned by Config may then disagree with it.
        /// </summary>
        [AppConfig(Name = "ConfigurationName")]
        public string ConfigurationName
        {
            get => __ConfigurationName;
            set => __ConfigurationName = value;
        }

        [AppConfig(Name = "ConfigurationPath")]
        public string ConfigurationPath
        {
            get => __ConfigurationPath;
            set => __ConfigurationPath = value;
        }


        [AppConfig(Name = "PlcType")]
        public string PlcType
        {
            get => __PlcType;
            set => __PlcType = value;
        }

        [AppConfig(Name = "ResourceName")]
        public string ResourceName
        {
            get => __ResourceName;
            set => __ResourceName = value;
        }

        [AppConfig(Name = "ResourcePath")]
        public string ResourcePath
        {
            get => __ResourcePath;
            set => __ResourcePath = value;
        }

        [AppConfig(Name = "ProcessorType")]
        public string ProcessorType
        {
            get => __ProcessorType;
            set => __ProcessorType = value;
        }

        [AppConfig(Name = "ProjectAction")]
        public string ProjectAction
        {
            get => __ProjectAction;
            set => __ProjectAction = value;
        }

        [AppConfig(Name = "IsSimulation")]
        public bool IsSimulation
        {
            get => __IsSimulation;
            set => __IsSimulation = value;
        }

        [AppConfig(Name = "UserRole")]
        public int UserRole
        {
            get => __UserRole;
            set => __UserRole = value;
        }

        [AppConfig(Name = "Language")]
        public string Language
        {
            get => __Language;
            set => __Language = value;
        }

        [AppConfig(Name = "ProductFamily")]
        public string ProductFamily
        {
            get
            {
                // With no setter here, the family falls back to P600 whenever the backing value is
                // null or empty, and that value is then cached.
                if (string.IsNullOrEmpty(__ProductFamily))
                {
                    __ProductFamily = "P600";
                }

                return __ProductFamily;
            }
        }

        [AppConfig(Name = "DataPath")]
        public string DataPath
        {
            // Computed once from the application folder, for example a base folder of C:\App\
            // gives C:\App\Sytavik\Data.
            get
            {
                if (string.IsNullOrEmpty(__DataPath))
                {
                    string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    string sytavikDirectory = System.IO.Path.Combine(baseDirectory, "Sytavik");
                    __DataPath = System.IO.Path.Combine(sytavikDirectory, "Data");
                }

                return __DataPath;
            }
        }

        [AppConfig(Name = "P600DataPath")]
        public string P600DataPath
        {
            get
            {
                if (string.IsNullOrEmpty(__P600DataPath))
                {
                    // Builds on DataPath, so with the example above this gives
                    // C:\App\Sytavik\Data\P600.
                    string dataDirectory = DataPath;
                    __P600DataPath = System.IO.Path.Combine(dataDirectory, "P600");
                }

                return __P600DataPath;
            }
        }

        [AppConfig(Name = "ProjectDataPath")]
        public string ProjectDataPath
        {
            get
            {
                // Only null counts as unset here, unlike the other paths. The value is built from
                // ResourcePath on first read and cached, so a ResourcePath of D:\Proj\Res gives
                // D:\Proj\Res\Sytavik and later ResourcePath changes are not seen. A null
                // ResourcePath at that first read makes Path.Combine throw ArgumentNullException.
                if (__ProjectDataPath == null)
                {
                    string resourceDirectory = ResourcePath;
                    __ProjectDataPath = System.IO.Path.Combine(resourceDirectory, "Sytavik");
                }

                return __ProjectDataPath;
            }
        }

        [AppConfig(Name = "P600ProjectDataPath")]
        public string P600ProjectDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(__P600ProjectDataPath))
                {
                    // Continuing the example, this gives D:\Proj\Res\Sytavik\P600, and reading it
                    // first also fixes ProjectDataPath.
                    string projectDataDirectory = ProjectDataPath;
                    __P600ProjectDataPath = System.IO.Path.Combine(projectDataDirectory, "P600");
                }

                return __P600ProjectDataPath;
            }
        }

        [AppConfig(Name = "CommonDataPath")]
        public string CommonDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(__CommonDataPath))
                {
                    // The all-users documents folder, for example C:\Users\Public\Documents,
                    // giving C:\Users\Public\Documents\Sytavik\PelmeDor.
                    string documentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                    string sytavikDirectory = System.IO.Path.Combine(documentDirectory, "Sytavik");
                    __CommonDataPath = System.IO.Path.Combine(sytavikDirectory, "PelmeDor");
                }

                return __CommonDataPath;
            }
        }

        [AppConfig(Name = "P600CommonDataPath")]
        public string P600CommonDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(__P600CommonDataPath))
                {
                    string commonDataDirectory = CommonDataPath;
                    // Adds P600 under CommonDataPath, for example
                    // C:\Users\Public\Documents\Sytavik\PelmeDor\P600.
                    __P600CommonDataPath = System.IO.Path.Combine(commonDataDirectory, "P600");
                }

                return __P600CommonDataPath;
            }
        }


        [AppConfig(Name = "LanguageHelper", Type = typeof(ILanguageHelper))]
        public ILanguageHelper LanguageHelper { get => __LanguageHelper; set => __LanguageHelper = value; }

        [AppConfig(Name = "GUIStack", Type = typeof(IGUIStack))]
        public IGUIStack GUIStack { get => __GUIStack; set => __GUIStack = value; }

        /// <summary>
        /// The attribute lists both ILoggerGUIProxy and ILoggerGUI as types for this one proxy
        /// object.
        /// </summary>
        [AppConfig(Name = "LoggerGUI", Types = new Type[] { typeof(ILoggerGUIProxy), typeof(ILoggerGUI) })]
        public ILoggerGUIProxy LoggerGUI
        {
            get => __LoggerGUI;
            set => __LoggerGUI = value;
        }

        [AppConfig(Name = "MULTIPROG", Type = typeof(IMULTIPROGBridge))]
        public IMULTIPROGBridge MULTIPROG
        {
            get => __MULTIPROG;
            set => __MULTIPROG = value;
        }

        [AppConfig(Name = "MULTIPROGLogger", Type = typeof(IMULTIPROGLogger))]
        public IMULTIPROGLogger MULTIPROGLogger
        {
            get => __MULTIPROGLogger;
            set => __MULTIPROGLogger = value;
        }

    }

}
