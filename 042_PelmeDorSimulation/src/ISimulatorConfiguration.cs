/*
 * Declares the shared simulator settings: a JSON Config plus string values derived from it, a user
 * role, and helper objects for language, GUI stack, GUI task, logger proxy and factory manager. A
 * second interface describes a disposable manager with a settable Current instance.
 */
using System;

using Newtonsoft.Json.Linq;
using TorvoLin;

namespace PelmeDor.Simulation {
	/// <summary>
	/// 模拟器配置接口
	/// </summary>
	public interface ISimulatorConfiguration {

		JToken Config {
			get;
			set;
		}

		string ConfigurationName {
			get;
			set;
		}

		string ConfigurationPath {
			get;
			set;
		}

		string PlcType {
			get;
			set;
		}

		string ResourceName {
			get;
			set;
		}

		string ResourcePath {
			get;
			set;
		}

		string ProcessorType {
			get;
			set;
		}

		string ProjectAction {
			get;
			set;
		}

		int UserRole {
			get;
			set;
		}

		ILanguageHelper LanguageHelper {
			get;
			set;
		}

		IGUIStack GUIStack {
			get;
			set;
		}

		IGUITask GUITask {
			get;
			set;
		}

		ILoggerGUIProxy LoggerGUI {
			get;
			set;
		}

		ITRFactoryManager TRFactoryManager {
			get;
			set;
		}
	}

	/// <summary>
	/// 时光数据管理接口
	/// </summary>
	public interface ITRManager : IDisposable {
		/// <summary>
		/// 当前
		/// </summary>
		ITRInstance Current {
			get;
			set;
		}
	}

}
