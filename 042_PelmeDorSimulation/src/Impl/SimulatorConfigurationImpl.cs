/*
 * Holds the simulator settings in private fields behind ISimulatorConfiguration. Setting Config
 * stores the JSON and fills seven string settings from its keys, or clears them on null. Each
 * setting is also its own named config entry with a plain getter and setter. Reading Config
 * returns a deep copy, while the other properties return their fields directly.
 */
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using TorvoLin;

using PelmeDor.Simulation;

namespace PelmeDor.Simulation.Impl {
	/// <summary>
	/// 模拟器配置实现
	/// </summary>
	[AppConfig(Name = "SimulatorConfiguration", Type = typeof(ISimulatorConfiguration))]
	public class SimulatorConfigurationImpl : ISimulatorConfiguration {

		JToken __Config;
		string __ConfigurationName;
		string __ConfigurationPath;
		string __PlcType;
		string __ResourceName;
		string __ResourcePath;
		string __ProcessorType;
		string __ProjectAction;
		int __UserRole;

		ILanguageHelper __LanguageHelper;
		IGUIStack __GUIStack;
		IGUITask __GUITask;
		ILoggerGUIProxy __LoggerGUI;
		ITRFactoryManager __TRFactoryManager;



		public JToken Config {
			// Returns a deep copy, so callers that edit the result do not change the stored JSON;
			// returns null when nothing is set.
			get {
				JToken result = null;
				if (__Config != null) {
					result = __Config.DeepClone();
				}

				return result;
			}
			set {
				// The assigned object itself is kept. A caller's later edits to it show up in the
				// getter's copies but do not re-derive the fields below.
				__Config = value;

				if (__Config != null) {
					// Three keys differ from the property names: Configuration, Resource and
					// Action feed ConfigurationName, ResourceName and ProjectAction. A missing key
					// gives null, so {"PlcType":"P","ResourcePath":"res"} sets those two and nulls
					// the other five.
					__ConfigurationName = __Config.Value<string>("Configuration");
					__ConfigurationPath = __Config.Value<string>("ConfigurationPath");
					__PlcType = __Config.Value<string>("PlcType");
					__ResourceName = __Config.Value<string>("Resource");
					__ResourcePath = __Config.Value<string>("ResourcePath");
					__ProcessorType = __Config.Value<string>("ProcessorType");
					__ProjectAction = __Config.Value<string>("Action");
				} else {
					// Null clears the seven derived strings but leaves UserRole and the helper
					// references as they were.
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

		[AppConfig(Name = "ConfigurationName")]
		public string ConfigurationName {
			get {
				return __ConfigurationName;
			}
			set {
				// Setting this or any other derived property changes only its field, not the
				// stored Config JSON.
				__ConfigurationName = value;
			}
		}

		[AppConfig(Name = "ConfigurationPath")]
		public string ConfigurationPath {
			get {
				return __ConfigurationPath;
			}
			set {
				__ConfigurationPath = value;
			}
		}

		[AppConfig(Name = "PlcType")]
		public string PlcType {
			get {
				return __PlcType;
			}
			set {
				__PlcType = value;
			}
		}

		[AppConfig(Name = "ResourceName")]
		public string ResourceName {
			get {
				return __ResourceName;
			}
			set {
				__ResourceName = value;
			}
		}

		[AppConfig(Name = "ResourcePath")]
		public string ResourcePath {
			get {
				return __ResourcePath;
			}
			set {
				__ResourcePath = value;
			}
		}

		[AppConfig(Name = "ProcessorType")]
		public string ProcessorType {
			get {
				return __ProcessorType;
			}
			set {
				__ProcessorType = value;
			}
		}

		[AppConfig(Name = "ProjectAction")]
		public string ProjectAction {
			get {
				return __ProjectAction;
			}
			set {
				__ProjectAction = value;
			}
		}

		[AppConfig(Name = "UserRole")]
		public int UserRole {
			get {
				return __UserRole;
			}
			set {
				__UserRole = value;
			}
		}

		[AppConfig(Name = "LanguageHelper", Type = typeof(ILanguageHelper))]
		public ILanguageHelper LanguageHelper {
			get {
				return __LanguageHelper;
			}
			set {
				__LanguageHelper = value;
			}
		}

		[AppConfig(Name = "GUIStack", Type = typeof(IGUIStack))]
		public IGUIStack GUIStack {
			get {
				return __GUIStack;
			}
			set {
				__GUIStack = value;
			}
		}

		[AppConfig(Name = "GUITask", Type = typeof(IGUITask))]
		public IGUITask GUITask {
			get {
				return __GUITask;
			}
			set {
				__GUITask = value;
			}
		}

		/// <summary>
		/// Both ILoggerGUIProxy and ILoggerGUI are listed for this entry. Its name matches the
		/// LoggerGUI resource whose target the add and delete actuators set and clear around their
		/// requests.
		/// </summary>
		[AppConfig(Name = "LoggerGUI", Types = new [] { typeof(ILoggerGUIProxy), typeof(ILoggerGUI) })]
		public ILoggerGUIProxy LoggerGUI {
			get {
				return __LoggerGUI;
			}
			set {
				__LoggerGUI = value;
			}
		}

		[AppConfig(Name = "TRFactoryManager", Type = typeof(ITRFactoryManager))]
		public ITRFactoryManager TRFactoryManager {
			get {
				return __TRFactoryManager;
			}
			set {
				__TRFactoryManager = value;
			}
		}

	}
}
