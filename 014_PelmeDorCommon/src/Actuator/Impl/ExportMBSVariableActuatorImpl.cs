/*
 * Runs the MBS variable-list export as a task. It builds a task instance with a UI worker that
 * creates ExportMBSVariableAyncTaskPage and a main worker, then starts it. Under the task's lock,
 * it points the shared LoggerGUI proxy at the task's window while it sends the export request to
 * the business module.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Actuator.Impl {
	using TorvoLin;
	using TorvoLin.Common.TATK;
	using static TorvoLin.Common.TATK.TATKConfiguration;

	[AppService (Name = "ExportMBSVariableActuator", Type = typeof (IExportMBSVariableActuator))]
	public class ExportMBSVariableActuatorImpl : IExportMBSVariableActuator {
		private static Logger log = LogManager.GetCurrentClassLogger ();
		[AppResource]
		public IEventServerClient ServerClient;
		[AppResource ("GUIStack")]
		public IGUIStack GUIStack;
		[AppResource ("LoggerGUI")]
		public ILoggerGUIProxy LoggerGUI;

		public void ExportVariableList (JToken param) {
			ITTInstance taskInstance = new TTInstanceImpl ();
			ITTUIWorker uiWorker = new TTUIWorkerImpl ();
			uiWorker.OnCreateUI = () => new ExportMBSVariableAyncTaskPage ();
			taskInstance.AddObject (uiWorker);
			ITTMainWorker mainWorker = new TTMainWorkerImpl ();
			taskInstance.AddObject (mainWorker);
			taskInstance.Run ();
			object lockObject = TTLockHelper.GetTaskLock (taskInstance);
			// 锁定失败，意味着任务实例已停止
			if (lockObject == null) {
				taskInstance.Shutdown ();
				return;
			}
			lock (lockObject) {
				ILoggerGUI taskUI = TTUIHelper.GetTaskUI<ILoggerGUI> (taskInstance);
				LoggerGUI.LoggerGUI = taskUI;
				log.Debug ($"调用业务模块导出MBS变量列表");
				// Failures are only logged, not rethrown, so the method continues to the cleanup
				// below whether the export succeeds or fails.
				ServerClient
					.CreateRequest ("/Business/MBS/ExportVariableList", param)
					.Success (
						(_) => {
							log.Debug ($"业务模块成功导出MBS变量列表");
						}
					)
					.Error (
						(ex) => {
							log.Error (ex, $"业务模块未能成功导出MBS变量列表");
						}
					)
					.Request ();
				// The proxy is cleared before the task is stopped, so later log output is no
				// longer sent to this task's window.
				LoggerGUI.LoggerGUI = null;
				taskInstance.UpdateStatus ("Stop");
			}
		}
	}
}
