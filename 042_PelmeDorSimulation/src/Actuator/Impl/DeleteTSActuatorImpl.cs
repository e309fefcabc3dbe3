/*
 * Runs the delete-simulator workflow the same way as the add workflow, but with the delete page
 * and a request to /Business/DeleteSimulator. The string parameter is forwarded as is. The logger
 * proxy targets the task's UI only between taking the task lock and marking the task "Stop".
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
	/// 删除模拟器执行器实现
	/// </summary>
	[AppService(Name = "DeleteTSActuator", Type = typeof(IDeleteTSActuator))]
	public class DeleteTSActuatorImpl : IDeleteTSActuator {

		private static ILogger log = LogManager.GetCurrentClassLogger();



		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource("LoggerGUI")]
		public ILoggerGUIProxy LoggerGUI;



		public void DeleteSimulator(string param) {
			log.Debug("删除模拟器...");

			ITTInstance task = new TTInstanceImpl();

			ITTUIWorker worker = new TTUIWorkerImpl();
			worker.OnCreateUI = () => new DeleteTSTaskPage();
			task.AddObject(worker);

			ITTMainWorker mainWorker = new TTMainWorkerImpl();
			task.AddObject(mainWorker);

			task.Run();

			object lck = TTLockHelper.GetTaskLock(task);
			// No lock object means the task is shut down at once, and the delete request is never
			// made.
			if (lck == null) {
				task.Shutdown();
			} else {
				lock (lck) {
					ILoggerGUI gui = TTUIHelper.GetTaskUI<ILoggerGUI>(task);
					LoggerGUI.LoggerGUI = gui;
					
					log.Debug("调用业务模块删除模拟器");
					ServerClient.CreateRequest("/Business/DeleteSimulator", param).
						Success((_) => {
							log.Debug("业务模块成功删除模拟器");
						}).
						Error((ex) => {
							log.Error(ex, "业务模块未能成功删除模拟器");
						}).
						Request();

					// Cleared after the request so the proxy no longer refers to this task's UI
					// before the task is marked stopped.
					LoggerGUI.LoggerGUI = null;

					task.UpdateStatus("Stop");
				}
			}

			log.Debug("删除完成");
		}
	}
}
