/*
 * Runs the add-simulator workflow. It builds a task with a UI worker that creates the add page and
 * a main worker, then starts it. While holding the task's lock, it points the shared logger proxy
 * at the task's UI and forwards the parameter to /Business/AddSimulator. Afterwards it clears the
 * proxy and marks the task "Stop".
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using NLog;

using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.Simulation.Actuator.Impl {
	/// <summary>
	/// 添加模拟器执行器实现
	/// </summary>
	[AppService(Name = "AddTSActuator", Type = typeof(IAddTSActuator))]
	public class AddTSActuatorImpl : IAddTSActuator {

		private static ILogger log = LogManager.GetCurrentClassLogger();



		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource("LoggerGUI")]
		public ILoggerGUIProxy LoggerGUI;



		public void AddSimulator(JToken param) {
			log.Debug("添加模拟器...");

			ITTInstance task = new TTInstanceImpl();

			ITTUIWorker worker = new TTUIWorkerImpl();
			worker.OnCreateUI = () => new AddTSTaskPage();
			task.AddObject(worker);

			ITTMainWorker mainWorker = new TTMainWorkerImpl();
			task.AddObject(mainWorker);

			task.Run();

			object lck = TTLockHelper.GetTaskLock(task);
			// Without a lock object the task is shut down and no request is sent, though the
			// closing debug line still runs.
			if (lck == null) {
				task.Shutdown();
			} else {
				lock (lck) {
					ILoggerGUI gui = TTUIHelper.GetTaskUI<ILoggerGUI>(task);
					LoggerGUI.LoggerGUI = gui;

					log.Debug("调用业务模块添加模拟器");
					ServerClient.CreateRequest("/Business/AddSimulator", param).
						Success((_) => {
							log.Debug("业务模块成功添加模拟器");
						}).
						Error((ex) => {
							log.Error(ex, "业务模块未能成功添加模拟器");
						}).
						Request();

					LoggerGUI.LoggerGUI = null;

					task.UpdateStatus("Stop");
				}
			}

			log.Debug("添加完成");
		}
	}
}
