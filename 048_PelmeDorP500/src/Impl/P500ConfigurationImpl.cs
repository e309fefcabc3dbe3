/*
 * Holds the P500 runtime settings and publishes each one under a name through AppConfig. Other
 * classes fetch them by those names, such as ResourcePath, IsSimulation, ProjectAction and
 * GUITask. Assigning Config unpacks a JSON object into the string fields and the simulation flag;
 * each of those can also be set on its own without touching the stored token. The folder
 * properties are worked out on first read and cached: the product family defaults to "P500" and is
 * appended to the application, project and shared data folders. The GUI, logging and bridge
 * members are plain holders.
 */
using System;
using System.IO;

using Mimevan.Tools.Config.Local;

using Newtonsoft.Json.Linq;

using TorvoLin;

namespace PelmeDor.P500.Impl {
    /// <summary>
    /// <para>P500配置实现</para>
    /// </summary>
    [AppConfig(
        Name = "P500Configuration",
        Type = typeof(IP500Configuration)
    )]
    public class P500ConfigurationImpl : IP500Configuration
    {
        // --- P500配置 ---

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
        /// <para>配置</para>
        /// </summary>
        public JToken Config {
            // Hands out a deep copy, so changing the returned token does not alter the stored
            // configuration; returns null when nothing has been assigned.
            get {
                JToken result = null;
                if (__Config != null) {
                    result = __Config.DeepClone();
                }
                return result;
            }
            set {
                // The token is stored as given and then read key by key. Value<String> returns
                // null for a key that is absent, so missing keys leave their fields null.
                __Config = value;
                if (__Config != null) {
                    // The JSON key names differ from the properties they fill: "Configuration"
                    // feeds ConfigurationName, "Resource" feeds ResourceName and "Action" feeds
                    // ProjectAction.
                    __ConfigurationName = __Config.Value<String>("Configuration");
                    __ConfigurationPath = __Config.Value<String>("ConfigurationPath");
                    __PlcType = __Config.Value<String>("PlcType");
                    __ResourceName = __Config.Value<String>("Resource");
                    __ResourcePath = __Config.Value<String>("ResourcePath");
                    __ProcessorType = __Config.Value<String>("ProcessorType");
                    __ProjectAction = __Config.Value<String>("Action");

                    // An explicit IsSimulation value wins. A token there that is not a JValue,
                    // such as an object, falls through to the ProcessorType test below.
                    JValue isSimuational = __Config["IsSimulation"] as JValue;
                    if (isSimuational != null) {
                        __IsSimulation = isSimuational.Value<Boolean>();
                    }
                    else {
                        // Fallback: the flag is true only if ProcessorType contains "Simulation"
                        // as a case-sensitive ordinal match. A null or "X" gives false, and
                        // "PLC-Simulation" gives true.
                        __IsSimulation = __ProcessorType != null && __ProcessorType.Contains("Simulation");
                    }
                }
                else {
                    // Assigning null clears the seven string fields that the branch above parses.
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
        /// <para>配置名称</para>
        /// </summary>
        [AppConfig(
            Name = "ConfigurationName"
        )]
        public String ConfigurationName {
            get {
                return __ConfigurationName;
            }
            // Setting this directly overrides the parsed value without updating the stored Config
            // token, so the two can then disagree.
            set {
                __ConfigurationName = value;
            }
        }

        /// <summary>
        /// <para>配置路径</para>
        /// </summary>
        [AppConfig(
            Name = "ConfigurationPath"
        )]
        public String ConfigurationPath {
            get {
                return __ConfigurationPath;
            }
            set {
                __ConfigurationPath = value;
            }
        }

        /// <summary>
        /// <para>PLC类型</para>
        /// </summary>
        [AppConfig(
            Name = "PlcType"
        )]
        public String PlcType {
            get {
                return __PlcType;
            }
            set {
                __PlcType = value;
            }
        }

        /// <summary>
        /// <para>资源名称</para>
        /// </summary>
        [AppConfig(
            Name = "ResourceName"
        )]
        public String ResourceName {
            get {
                return __ResourceName;
            }
            set {
                __ResourceName = value;
            }
        }

        /// <summary>
        /// <para>资源路径</para>
        /// </summary>
        [AppConfig(
            Name = "ResourcePath"
        )]
        public String ResourcePath { 
            get {
                return __ResourcePath;
            }
            // ProjectDataPath is derived from this value on its first read and then cached. A
            // change made after that read does not move ProjectDataPath or P500ProjectDataPath.
            set {
                __ResourcePath = value;
            }
        }

        /// <summary>
        /// <para>处理器类型</para>
        /// </summary>
        [AppConfig(
            Name = "ProcessorType"
        )]
        public String ProcessorType {
            get {
                return __ProcessorType;
            }
            // Changing this later does not recompute IsSimulation; the ProcessorType fallback runs
            // only inside the Config setter.
            set {
                __ProcessorType = value;
            }
        }

        /// <summary>
        /// <para>工程导入动作</para>
        /// </summary>
        [AppConfig(
            Name = "ProjectAction"
        )]
        public String ProjectAction {
            get {
                return __ProjectAction;
            }
            // A value of "Switch" makes DataLinkProjectServiceImpl's startup redo the IO group and
            // the variable list refresh for an existing project.
            set {
                __ProjectAction = value;
            }
        }

        /// <summary>
        /// <para>是否为仿真</para>
        /// </summary>
        [AppConfig(
            Name = "IsSimulation"
        )]
        public bool IsSimulation {
            get {
                return __IsSimulation;
            }
            // DataLinkProjectServiceImpl reads this under the same name to pick the SIMIO or
            // SytavikIO driver and to seed new projects.
            set {
                __IsSimulation = value;
            }
        }

        /**
         *      用户角色
         */
        private int __UserRole;

        /// <summary>
        /// <para>用户角色</para>
        /// </summary>
        [AppConfig(Name = "UserRole")]
        public int UserRole {
            get {
                return __UserRole;
            }
            set {
                __UserRole = value;
            }
        }

        /**
         *      语言
         */
        private String __Language;

        /// <summary>
        /// <para>语言</para>
        /// </summary>
        [AppConfig(Name = "Language")]
        public String Language {
            get {
                return __Language;
            }
            set {
                __Language = value;
            }
        }

        private String __ProductFamily;

        [AppConfig(Name = "ProductFamily")]
        public String ProductFamily {
            // In the code shown, this getter is the only writer of __ProductFamily, so the value
            // is always "P500". It is the folder name that the three P500 path properties append.
            get {
                if (String.IsNullOrEmpty(__ProductFamily)) {
                    __ProductFamily = "P500";
                }
                return __ProductFamily;
            }
        }

        private String __DataPath;

        [AppConfig(Name = "DataPath")]
        public String DataPath {
            // Worked out on first read and cached: <app base>\Sytavik\Data.
            get {
                if (String.IsNullOrEmpty(__DataPath)) {
                    // BaseDirectory is the folder the application was loaded from, not the current
                    // working directory.
                    String baseDir = AppDomain.CurrentDomain.BaseDirectory;
                    String sytavikDir = Path.Combine(baseDir, "Sytavik");
                    __DataPath = Path.Combine(sytavikDir, "Data");
                }
                return __DataPath;
            }
        }

        private String __P500DataPath;

        [AppConfig(Name = "P500DataPath")]
        public String P500DataPath {
            // For example, <app base>\Sytavik\Data\P500.
            get {
                // Built from DataPath and ProductFamily on first read. Both of those are cached
                // themselves, so this value stays fixed after that read.
                if (String.IsNullOrEmpty(__P500DataPath)) {
                    String dataPath = DataPath;
                    __P500DataPath = Path.Combine(dataPath, ProductFamily);
                }
                return __P500DataPath;
            }
        }

        private String __ProjectDataPath;

        [AppConfig(Name = "ProjectDataPath")]
        public String ProjectDataPath {
            get {
                // Unlike the other paths, this checks only for null. ResourcePath must already be
                // set, because Path.Combine throws ArgumentNullException on a null argument. The
                // first result stays cached even if ResourcePath changes later.
                if (__ProjectDataPath == null) {
                    String resourcePath = ResourcePath;
                    // Example: a ResourcePath of C:\Proj\Res gives C:\Proj\Res\Sytavik.
                    __ProjectDataPath = Path.Combine(resourcePath, "Sytavik");
                }
                return __ProjectDataPath;
            }
        }

        private String __P500ProjectDataPath;

        [AppConfig(Name = "P500ProjectDataPath")]
        public String P500ProjectDataPath {
            // For example, <resource path>\Sytavik\P500.
            get {
                // Depends on ProjectDataPath, so it has the same need for ResourcePath to be set
                // before its first read.
                if (String.IsNullOrEmpty(__P500ProjectDataPath)) {
                    String projectDataPath = ProjectDataPath;
                    __P500ProjectDataPath = Path.Combine(projectDataPath, ProductFamily);
                }
                return __P500ProjectDataPath;
            }
        }

        private String __CommonDataPath;

        [AppConfig(Name = "CommonDataPath")]
        public String CommonDataPath {
            // Uses the shared public documents folder, so the path is the same for every user:
            // <common documents>\Sytavik\PelmeDor.
            get {
                if (String.IsNullOrEmpty(__CommonDataPath)) {
                    String commonDataDirectory = Environment.GetFolderPath(
                        Environment.SpecialFolder.CommonDocuments
                    );
                    String sytavikDataPath = Path.Combine(commonDataDirectory, "Sytavik");

                    __CommonDataPath = Path.Combine(sytavikDataPath, "PelmeDor"); 
                }
                return __CommonDataPath;
            }
        }

        private String __P500CommonDataPath;

        [AppConfig(Name = "P500CommonDataPath")]
        public String P500CommonDataPath {
            get {
                // For example, <common documents>\Sytavik\PelmeDor\P500.
                if (String.IsNullOrEmpty(__P500CommonDataPath)) {
                    String commonDataPath = CommonDataPath;
                    __P500CommonDataPath = Path.Combine(
                        commonDataPath, ProductFamily
                    );
                }

                return __P500CommonDataPath;
            }
        }

        
        /// <summary>
        /// <para>国际化语言辅助器</para>
        /// </summary>
        private ILanguageHelper __LanguageHelper;

        /// <summary>
        /// <para>国际化语言辅助器</para>
        /// </summary>
        [AppConfig(
            Name = "LanguageHelper",
            Type = typeof(ILanguageHelper)
        )]
        public ILanguageHelper LanguageHelper {
            get {
                return __LanguageHelper;
            }
            set {
                __LanguageHelper = value;
            }
        }

        /// <summary>
        /// <para>GUI堆栈实现</para>
        /// </summary>
        private IGUIStack __GUIStack;

        /// <summary>
        /// <para>GUI堆栈实现</para>
        /// </summary>
        [AppConfig(
            Name = "GUIStack",
            Type = typeof(IGUIStack)
        )]
        public IGUIStack GUIStack {
            get {
                return __GUIStack;
            }
            set {
                __GUIStack = value;
            }
        }

        /// <summary>
        /// <para>GUI任务</para>
        /// </summary>
        private IGUITask __GUITask;

        /// <summary>
        /// <para>GUI任务</para>
        /// </summary>
        [AppConfig(
            Name = "GUITask",
            Type = typeof(IGUITask)
        )]
        public IGUITask GUITask {
            get {
                return __GUITask;
            }
            set {
                __GUITask = value;
            }
        }

        /// <summary>
        /// <para>日志GUI</para>
        /// </summary>
        private ILoggerGUIProxy __LoggerGUI;

        /// <summary>
        /// <para>日志GUI</para>
        /// </summary>
        [AppConfig(
            Name = "LoggerGUI",
            Types = new Type[] {
                typeof(ILoggerGUIProxy),
                typeof(ILoggerGUI)
            }
        )]
        public ILoggerGUIProxy LoggerGUI {
            // Registered under both ILoggerGUIProxy and ILoggerGUI, so a request for either type
            // gets this one object.
            get {
                return __LoggerGUI;
            }
            set {
                __LoggerGUI = value;
            }
        }

        /// <summary>
        /// <para>MULTIPROG桥</para>
        /// </summary>
        private IMULTIPROGBridge __MULTIPROG;

        /// <summary>
        /// <para>MULTIPROG桥</para>
        /// </summary>
        [AppConfig(
            Name = "MULTIPROG",
            Type = typeof(IMULTIPROGBridge)
        )]
        public IMULTIPROGBridge MULTIPROG {
            get {
                return __MULTIPROG;
            }
            set {
                __MULTIPROG = value;
            }
        }

        /// <summary>
        /// <para>MULTIPROG日志</para>
        /// </summary>
        private IMULTIPROGLogger __MULTIPROGLogger;

        /// <summary>
        /// <para>MULTIPROG日志</para>
        /// </summary>
        [AppConfig(
            Name = "MULTIPROGLogger",
            Type = typeof(IMULTIPROGLogger)
        )]
        public IMULTIPROGLogger MULTIPROGLogger {
            get {
                return __MULTIPROGLogger;
            }
            set {
                __MULTIPROGLogger = value;
            }
        }
    }
}
