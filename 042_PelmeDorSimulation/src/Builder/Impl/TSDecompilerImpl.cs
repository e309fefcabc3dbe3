/*
 * Registers a simulator described by the CPU element of truboot.xml under ResourcePath. It reads
 * the element's type, name and description attributes and asks /Config/GetSimulatorByDevice for
 * the simulator matching the type. It then sends the name, that simulator's Name as Category, and
 * the description to /Simulator/Add. A missing path, file, CPU element, type or name ends the run
 * without an error, and exceptions are logged rather than rethrown.
 */
using System;
using System.IO;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using NLog;

using PelmeDor.Simulation;

namespace PelmeDor.Simulation.Builder.Impl {
	/// <summary>
	/// 模拟器反编译器
	/// </summary>
	[AppBean(Name = "TSDecompiler", Type = typeof(ITSDecompiler))]
	public class TSDecompilerImpl : ITSDecompiler {

		private static ILogger log = LogManager.GetCurrentClassLogger();



		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource("ResourcePath")]
		public string ResourcePath;



		public void Decompile() {
			log.Debug("开始反编译...");
			if (!string.IsNullOrEmpty(ResourcePath)) {
				string config = Path.Combine(ResourcePath, "truboot.xml");
				if (File.Exists(config)) {
					try {
						XmlDocument dom = new XmlDocument();
						dom.Load(config);

						// The relative name selects only the first CPU child of the root element.
						XmlNode cpu = dom.DocumentElement.SelectSingleNode("CPU");
						if (cpu != null) {
							string type = null;
							XmlAttribute cpuAttributeType = cpu.Attributes["type"];
							if (cpuAttributeType != null) {
								type = cpuAttributeType.Value;
							}

							string name = null;
							XmlAttribute cpuAttributeName = cpu.Attributes["name"];
							if (cpuAttributeName != null) {
								name = cpuAttributeName.Value;
							}

							string desc = null;
							XmlAttribute cpuAttributeDescription = cpu.Attributes["description"];
							if (cpuAttributeDescription != null) {
								desc = cpuAttributeDescription.Value;
							}

							// Each check can break straight to the end: type and name must both be
							// non-empty, while the description may stay null.
							do { //不执行也不报错
								if (string.IsNullOrEmpty(type)) {
									break;
								}

								if (string.IsNullOrEmpty(name)) {
									break;
								}

								log.Debug("调用配置模块获取模拟器");
								JToken jToken = null;
								ServerClient.CreateRequest("/Config/GetSimulatorByDevice", type).
									Success((sObject) => {
										log.Debug("配置模块成功获取模拟器");
										jToken = sObject as JToken;
									}).
									Error((ex) => {
										log.Error(ex, "配置模块未能成功获取模拟器");
									}).
									Request();
								// jToken is still null if the request failed or its result was not
								// a JToken, and then nothing is added.
								if (jToken == null) {
									break;
								}

								string simu = jToken.Value<string>("Name");

								log.Debug("调用数据库模块添加模拟器");
								// Example: <CPU type="T1" name="Main"/> with a matching simulator
								// named "Sim" sends {Name:"Main", Category:"Sim",
								// Description:null}.
								JToken para = new JObject();
								para["Name"] = name;
								para["Category"] = simu;
								para["Description"] = desc;
								ServerClient.CreateRequest("/Simulator/Add", para).
									Success((_) => {
										log.Debug("数据库模块成功添加模拟器");
									}).
									Error((ex) => {
										log.Error(ex, "数据库模块未能成功添加模拟器");
									}).
									Request();

							} while(false);
						}
					} catch (Exception ex) {
						log.Error(ex, "反编译失败");
					}
				}
			}

			log.Debug("反编译完成");
		}

	}
}
