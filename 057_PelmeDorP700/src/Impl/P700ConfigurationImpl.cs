/*
 * Holds the P700 application's settings. Assigning a JSON token to Config unpacks named keys into
 * string fields and a simulation flag. Folder paths are built on first read and then cached. The
 * paths form a chain: P700DataPath is built from DataPath, P700ProjectDataPath from
 * ProjectDataPath (which comes from ResourcePath), and P700CommonDataPath from CommonDataPath.
 * Only the Config setter clears any cache, and then only the two project paths. So reading
 * ProjectDataPath before Config or ResourcePath is set, or changing ResourcePath on its own,
 * decides what stays cached. The remaining members are plain holders for service references and
 * user settings.
 */
namespace PelmeDor.P700.Impl
{
    using Mimevan.Tools.Config.Local;
    using Newtonsoft.Json.Linq;
    using System;
    using System.IO;
    using TorvoLin;
    using PelmeDor;

    /// <summary>
    /// P700配置实现。
    /// </summary>
    [AppConfig(Name = "P700Configuration", Type = typeof(IP700Configuration))]
    public class P700ConfigurationImpl : IP700Configuration
    {
        /// <summary>
        /// 对象配置。
        /// </summary>
        private JToken __Config;

        /// <summary>
        /// 对象配置。
        /// </summary>
        public JToken Config
        {
            // Returns a deep copy rather than the stored token, so a caller that edits the result
            // changes neither Config nor the fields unpacked from it. With nothing stored it
            // returns null.
            get
            {
                JToken value = null;
                if (__Config != null)
                {
                    value = __Config.DeepClone();
                }
                return value;
            }
            // Replaces the stored token and re-derives every unpacked field from it. The typed
            // setters below can later change those fields one by one, and doing so does not write
            // back into the stored token.
            set
            {
                __Config = value;
                // Resetting these caches makes ProjectDataPath and P700ProjectDataPath rebuild
                // from the new ResourcePath on their next read.
                __ProjectDataPath = null;
                __P700ProjectDataPath = null;
                if (__Config != null)
                {
                    // Each key is read as a string, and a key that is absent leaves its field
                    // null. The key here is "Configuration", not "ConfigurationName".
                    __ConfigurationName = __Config.Value<string>("Configuration");
                    __ConfigurationPath = __Config.Value<string>("ConfigurationPath");
                    __PlcType = __Config.Value<string>("PlcType");
                    // The JSON key is "Resource", while the property is ResourceName.
                    __ResourceName = __Config.Value<string>("Resource");
                    __ResourcePath = __Config.Value<string>("ResourcePath");
                    __ProcessorType = __Config.Value<string>("ProcessorType");
                    // The JSON key is "Action", while the property is ProjectAction.
                    __ProjectAction = __Config.Value<string>("Action");
                    // An explicit IsSimulation value in the token decides the flag. A missing key,
                    // or an object or array under it, fails this pattern match and falls through
                    // to the ProcessorType test.
                    if (__Config["IsSimulation"] is JValue isSimulation)
                    {
                        __IsSimulation = isSimulation.Value<bool>();
                    }
                    else
                    {
                        // The substring test is ordinal and case-sensitive: for example, a
                        // ProcessorType of "PLCSimulation" gives true, while "plcsimulation" gives
                        // false.
                        __IsSimulation = __ProcessorType.Contains("Simulation");
                    }
                }
                else
                {
                    // A null token clears the string fields but leaves IsSimulation at whatever it
                    // held before.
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
        /// 配置名字。
        /// </summary>
        private string __ConfigurationName;

        /// <summary>
        /// 配置名字。
        /// </summary>
        [AppConfig(Name = "ConfigurationName")]
        public string ConfigurationName
        {
            get
            {
                return __ConfigurationName;
            }
            set
            {
                __ConfigurationName = value;
            }
        }

        /// <summary>
        /// 配置路径。
        /// </summary>
        private string __ConfigurationPath;

        /// <summary>
        /// 配置路径。
        /// </summary>
        [AppConfig(Name = "ConfigurationPath")]
        public string ConfigurationPath
        {
            get
            {
                return __ConfigurationPath;
            }
            set
            {
                __ConfigurationPath = value;
            }
        }

        /// <summary>
        /// PLC机型。
        /// </summary>
        private string __PlcType;

        /// <summary>
        /// PLC机型。
        /// </summary>
        [AppConfig(Name = "PlcType")]
        public string PlcType
        {
            get
            {
                return __PlcType;
            }
            set
            {
                __PlcType = value;
            }
        }

        /// <summary>
        /// 资源名字。
        /// </summary>
        private string __ResourceName;

        /// <summary>
        /// 资源名字。
        /// </summary>
        [AppConfig(Name = "ResourceName")]
        public string ResourceName
        {
            get
            {
                return __ResourceName;
            }
            set
            {
                __ResourceName = value;
            }
        }

        /// <summary>
        /// 资源路径。
        /// </summary>
        private string __ResourcePath;

        /// <summary>
        /// 资源路径。
        /// </summary>
        [AppConfig(Name = "ResourcePath")]
        public string ResourcePath
        {
            get
            {
                return __ResourcePath;
            }
            // Changing ResourcePath here leaves any already cached ProjectDataPath and
            // P700ProjectDataPath as they were; only assigning Config clears them.
            set
            {
                __ResourcePath = value;
            }
        }

        /// <summary>
        /// 处理器类型。
        /// </summary>
        private string __ProcessorType;

        /// <summary>
        /// 处理器类型。
        /// </summary>
        [AppConfig(Name = "ProcessorType")]
        public string ProcessorType
        {
            get
            {
                return __ProcessorType;
            }
            // Setting ProcessorType directly does not recompute IsSimulation; that derivation
            // happens only inside the Config setter.
            set
            {
                __ProcessorType = value;
            }
        }

        /// <summary>
        /// 项目动作。
        /// </summary>
        private string __ProjectAction;

        /// <summary>
        /// 项目动作。
        /// </summary>
        [AppConfig(Name = "ProjectAction")]
        public string ProjectAction
        {
            get
            {
                return __ProjectAction;
            }
            set
            {
                __ProjectAction = value;
            }
        }

        /// <summary>
        /// 是否仿真。
        /// </summary>
        private bool __IsSimulation;

        /// <summary>
        /// 是否仿真。
        /// </summary>
        [AppConfig(Name = "IsSimulation")]
        public bool IsSimulation
        {
            get
            {
                return __IsSimulation;
            }
            // Assigning here overrides the flag derived by the Config setter until Config is
            // assigned again.
            set
            {
                __IsSimulation = value;
            }
        }

        /// <summary>
        /// 用户角色。
        /// </summary>
        private int __UserRole;

        /// <summary>
        /// 用户角色。
        /// </summary>
        [AppConfig(Name = "UserRole")]
        public int UserRole
        {
            get
            {
                return __UserRole;
            }
            // UserRole is never read from Config; it stays 0 until assigned.
            set
            {
                __UserRole = value;
            }
        }

        /// <summary>
        /// 语言。
        /// </summary>
        private string __Language;

        /// <summary>
        /// 语言。
        /// </summary>
        [AppConfig(Name = "Language")]
        public string Language
        {
            get
            {
                return __Language;
            }
            // Language is not unpacked from Config either; it stays null until assigned.
            set
            {
                __Language = value;
            }
        }

        /// <summary>
        /// 产品系列。
        /// </summary>
        private string __ProductFamily;

        /// <summary>
        /// 产品系列。
        /// </summary>
        [AppConfig(Name = "ProductFamily")]
        public string ProductFamily
        {
            get
            {
                // The backing field is assigned nowhere else, so this getter always ends up
                // returning "P700".
                if (string.IsNullOrEmpty(__ProductFamily))
                {
                    __ProductFamily = "P700";
                }
                return __ProductFamily;
            }
        }

        /// <summary>
        /// 当前路径。
        /// </summary>
        private string __DataPath;

        /// <summary>
        /// 当前路径。
        /// </summary>
        [AppConfig(Name = "DataPath")]
        public string DataPath
        {
            get
            {
                // Built once from the application's base directory and then reused. Nothing clears
                // this cache, and it does not depend on Config.
                if (string.IsNullOrEmpty(__DataPath))
                {
                    var currentDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    // Example: with base directory C:\App\ this gives C:\App\Sytavik\Data.
                    __DataPath = Path.Combine(Path.Combine(currentDirectory, "Sytavik"), "Data");
                }
                return __DataPath;
            }
        }

        /// <summary>
        /// P700路径。
        /// </summary>
        private string __P700DataPath;

        /// <summary>
        /// P700路径。
        /// </summary>
        [AppConfig(Name = "P700DataPath")]
        public string P700DataPath
        {
            get
            {
                // The first read also forces DataPath to be computed. The result is cached and
                // never reset.
                if (string.IsNullOrEmpty(__P700DataPath))
                {
                    var currentDirectory = DataPath;
                    // Built from DataPath, so it always sits under the Data folder, e.g.
                    // C:\App\Sytavik\Data\P700.
                    __P700DataPath = Path.Combine(currentDirectory, "P700");
                }
                return __P700DataPath;
            }
        }

        /// <summary>
        /// 此项目数据路径。
        /// </summary>
        private string __ProjectDataPath;

        /// <summary>
        /// 此项目数据路径。
        /// </summary>
        [AppConfig(Name = "ProjectDataPath")]
        public string ProjectDataPath
        {
            get
            {
                // This cache is guarded by a null check, not IsNullOrEmpty, so it is rebuilt only
                // after the Config setter resets it. ResourcePath must be set before the first
                // read, because Path.Combine throws ArgumentNullException for a null argument. An
                // empty ResourcePath gives the relative path "Sytavik".
                if (__ProjectDataPath == null)
                {
                    var resourceDirectory = ResourcePath;
                    __ProjectDataPath = Path.Combine(resourceDirectory, "Sytavik");
                }
                return __ProjectDataPath;
            }
        }

        /// <summary>
        /// 此项目P700路径。
        /// </summary>
        private string __P700ProjectDataPath;

        /// <summary>
        /// 此项目P700路径。
        /// </summary>
        [AppConfig(Name = "P700ProjectDataPath")]
        public string P700ProjectDataPath
        {
            get
            {
                // Reading this first forces ProjectDataPath, so the same need for ResourcePath to
                // be set applies here.
                if (string.IsNullOrEmpty(__P700ProjectDataPath))
                {
                    var projectDataDirectory = ProjectDataPath;
                    // Example: ResourcePath D:\Res gives D:\Res\Sytavik\P700.
                    __P700ProjectDataPath = Path.Combine(projectDataDirectory, "P700");
                }
                return __P700ProjectDataPath;
            }
        }

        /// <summary>
        /// 全局数据路径。
        /// </summary>
        private string __CommonDataPath;

        /// <summary>
        /// 全局数据路径。
        /// </summary>
        [AppConfig(Name = "CommonDataPath")]
        public string CommonDataPath
        {
            get
            {
                // Like DataPath, this is built once, never reset, and independent of Config.
                if (string.IsNullOrEmpty(__CommonDataPath))
                {
                    // Resolves the machine-wide Public Documents folder, so the result is shared
                    // by all users, e.g. ...\Public Documents\Sytavik\PelmeDor.
                    var commonDataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                    __CommonDataPath = Path.Combine(Path.Combine(commonDataDirectory, "Sytavik"), "PelmeDor");
                }
                return __CommonDataPath;
            }
        }

        /// <summary>
        /// 全局P700路径。
        /// </summary>
        private string __P700CommonDataPath;

        /// <summary>
        /// 全局P700路径。
        /// </summary>
        [AppConfig(Name = "P700CommonDataPath")]
        public string P700CommonDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(__P700CommonDataPath))
                {
                    var commonDataDirectory = CommonDataPath;
                    // For example, below a common folder ending in Sytavik\PelmeDor this yields
                    // Sytavik\PelmeDor\P700. The result is cached after the first read.
                    __P700CommonDataPath = Path.Combine(commonDataDirectory, "P700");
                }
                return __P700CommonDataPath;
            }
        }

        /// <summary>
        /// 查找语言的帮助工具。
        /// </summary>
        private ILanguageHelper __LanguageHelper;

        /// <summary>
        /// 查找语言的帮助工具。
        /// </summary>
        [AppConfig(Name = "LanguageHelper", Type = typeof(ILanguageHelper))]
        public ILanguageHelper LanguageHelper
        {
            get
            {
                // This and the service reference properties that follow only hold what is
                // assigned. This class never reads them, and each is null until set.
                return __LanguageHelper;
            }
            set
            {
                __LanguageHelper = value;
            }
        }

        /// <summary>
        /// GUI堆栈。
        /// </summary>
        private IGUIStack __GUIStack;

        /// <summary>
        /// GUI堆栈。
        /// </summary>
        [AppConfig(Name = "GUIStack", Type = typeof(IGUIStack))]
        public IGUIStack GUIStack
        {
            get
            {
                return __GUIStack;
            }
            set
            {
                __GUIStack = value;
            }
        }

        /// <summary>
        /// GUI任务。
        /// </summary>
        private IGUITask __GUITask;

        /// <summary>
        /// GUI任务。
        /// </summary>
        [AppConfig(Name = "GUITask", Type = typeof(IGUITask))]
        public IGUITask GUITask
        {
            get
            {
                return __GUITask;
            }
            set
            {
                __GUITask = value;
            }
        }

        /// <summary>
        /// GUI日志记录器代理。
        /// </summary>
        private ILoggerGUIProxy __LoggerGUI;

        /// <summary>
        /// GUI日志记录器代理。
        /// </summary>
        [AppConfig(Name = "LoggerGUI", Types = new Type[] { typeof(ILoggerGUIProxy), typeof(ILoggerGUI) })]
        public ILoggerGUIProxy LoggerGUI
        {
            // Unlike the other references, its AppConfig attribute lists two interface types,
            // ILoggerGUIProxy and ILoggerGUI, for this one property.
            get
            {
                return __LoggerGUI;
            }
            set
            {
                __LoggerGUI = value;
            }
        }

        /// <summary>
        /// MULTIPROG桥接器。
        /// </summary>
        private IMULTIPROGBridge __MULTIPROG;

        /// <summary>
        /// MULTIPROG桥接器。
        /// </summary>
        [AppConfig(Name = "MULTIPROG", Type = typeof(IMULTIPROGBridge))]
        public IMULTIPROGBridge MULTIPROG
        {
            get
            {
                return __MULTIPROG;
            }
            set
            {
                __MULTIPROG = value;
            }
        }

        /// <summary>
        /// MULTIPROG日志器。
        /// </summary>
        private IMULTIPROGLogger __MULTIPROGLogger;

        /// <summary>
        /// MULTIPROG日志器。
        /// </summary>
        [AppConfig(Name = "MULTIPROGLogger", Type = typeof(IMULTIPROGLogger))]
        public IMULTIPROGLogger MULTIPROGLogger
        {
            get
            {
                return __MULTIPROGLogger;
            }
            set
            {
                __MULTIPROGLogger = value;
            }
        }
    }
}
