/*
 * Asks a remote device to switch between its main and standby host by sending a single JSON
 * request over a network connector, tracked as a task with its own UI page. SwitchHost stores the
 * card id, request id and method as main-worker resources. OnDataReceived reads those resources
 * back to accept only the matching reply. It logs whether the switch succeeded and stops the task
 * in both cases.
 */
using System;
using System.Text;
using System.Net;
using System.Windows.Forms;

using Newtonsoft.Json.Linq;

using NLog;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using ValriNia.Common.TATK;

namespace ValriNia.P700.Remoter.Impl
{
	/// <summary>
	/// 切换
	/// </summary>
	[AppService(Name = "SwitchHostRemoter", Type = typeof(ISwitchHostRemoter))]
	public class SwitchHostRemoterImpl : ISwitchHostRemoter
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 切换主备机
		/// </summary>
		/// <param name="param">参数</param>
		public void SwitchHost(JToken param)
		{
			// Both values must be present in param; the card id is later compared with the card a
			// reply arrived on.
			string networkCardId = param.Value<string>("NetworkCardId");
			string ipAddress = param.Value<String>("IPAddress");

			ITTInstance task = new TTInstanceImpl();

			ITTUIWorker uiWorker = new TTUIWorkerImpl();
			uiWorker.Enable = true;
			uiWorker.OnCreateUI = () => new SwitchHostRemoteTaskPage();
			task.UIWorker = uiWorker;

			// Unlike the configuration upload, this task uses a timeout-check worker with fixed
			// settings and no retry callback, and this class sends the request only once.
			ITTTimeoutCheckWorker timeoutCheckWorker = new TTTimeoutCheckWorkerImpl();
			timeoutCheckWorker.Enable = true;
			timeoutCheckWorker.IsError = false;
			timeoutCheckWorker.BackWait = false;
			timeoutCheckWorker.Total = 5;
			task.TimeoutCheckWorker = timeoutCheckWorker;

			ITTMainWorker mainWorker = new TTMainWorkerImpl();

			INetworkConnector connector = new NetworkConnectorImpl();
			connector.NetworkCardId = networkCardId;
			connector.RemoteIPAddressString = ipAddress;
			connector.OnDataReceived = OnDataReceived;
			connector.Task = task;
			connector.RenderUI();
			mainWorker.AddResource("NetworkConnector", connector);

			string requestId = RemoteTaskConstClass.GenerateRequestId();
			string method = "sytavik.event.set.switch";
			string time = RemoteTaskConstClass.GenerateTimestamp();
			mainWorker.AddResource("NetworkCardId", networkCardId);
			mainWorker.AddResource("RequestId", requestId);
			mainWorker.AddResource("RequestMethod", method);
			// The main worker is attached only after its resources are added, so the task never
			// sees it without the ids that OnDataReceived compares against.
			task.MainWorker = mainWorker;

			task.Run();
			connector.Startup();

			// The request is plain UTF-8 JSON with the request id, method and timestamp. The reply
			// must echo the same id and method to be accepted.
			JToken bodyJson = new JObject();
			bodyJson["id"] = requestId;
			bodyJson["method"] = method;
			bodyJson["time"] = time;
			string bodyStr = bodyJson.ToString();
			byte[] dataBytes = Encoding.UTF8.GetBytes(bodyStr);
			connector.Send(dataBytes);
		}

		/// <summary>
		/// 收到数据
		/// </summary>
		/// <param name="task">任务</param>
		/// <param name="source">源</param>
		/// <param name="dataBytes">数据字节</param>
		private void OnDataReceived(object task, object source, byte[] dataBytes)
		{
			if (task == null)
				return;

			ITTInstance instance = task as ITTInstance;
			if (instance == null)
				return;

			ITTMainWorker mainWorker = instance.MainWorker;
			if (mainWorker == null)
				return;

			ITTUIWorker uiWorker = instance.UIWorker;
			if (uiWorker == null)
				return;

			Form form = uiWorker.TaskUI as Form;
			if (form == null)
				return;

			object taskLock = mainWorker.TaskLock;
			if (taskLock == null)
				return;

			JToken clientData = source as JToken;
			if (clientData == null)
				return;

			// Reply handling runs under the task lock, matching the locking used in the
			// configuration upload.
			lock (taskLock)
			{
				// 收到服务端的回应,需要在任务中记录连接任务是否成功
				string json = null;
				if (RemoteTaskConstClass.TryGetJson(dataBytes, out json))
				{
					if (String.IsNullOrEmpty(json))
						return;

				    JToken reply = (JObject) JToken.Parse(json);
				    if (reply == null)
				        return;

					string taskNetworkCardId = mainWorker.GetResource("NetworkCardId") as string;
					string taskRequestId = mainWorker.GetResource("RequestId") as string;
					string taskMethod = mainWorker.GetResource("RequestMethod") as string;

					string networkCardId = clientData.Value<string>("NetworkCardId");
				    string method = reply.Value<string>("method");
					string id = reply.Value<string>("id");
				    int code = reply.Value<int>("code");

					// Replies for another card, method or request id are ignored and the task
					// keeps waiting.
					if (networkCardId != taskNetworkCardId)
						return;
					if (method != taskMethod)
					    return;
					if (id != taskRequestId)
						return;

					if (code == 0)
					{
						log.Debug("主备机切换成功");
					}
					else
					{
						log.Error("主备机切换失败：错误码："+code);
					}
                    // Any matching reply ends the task, whether the code reports success or
                    // failure; the result is only logged, not shown to the user.
                    mainWorker.Status = TaskStatusEnum.Stop;
				}
			}
		}
	}
}
