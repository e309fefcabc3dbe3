/*
 * Uploads a device configuration, built as XML by a subclass, to a remote device in frames over a
 * network connector, tracked as a task with its own UI page. UpdateDevice builds the task from
 * three workers: a UI worker, a periodic check worker and a main worker. The main worker's named
 * resources (connector, card id, request id, method, send buffer) are the shared state every
 * callback reads back. Send writes the current frame. OnDataReceived advances only when a matching
 * reply acknowledges that frame's file position, and stops the task after the last frame or on any
 * error. OnCheckTask resends a frame left unacknowledged for 12 seconds, up to six times per
 * frame, and OnCancel sends a cancel message for the same request.
 */
using System;
using System.Xml;
using System.Text;
using System.Net;
using System.Windows.Forms;
using System.Security.Cryptography;

using Newtonsoft.Json.Linq;

using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Config.Local;

using ValriNia.Common.TATK;
using ValriNia.Common;
using ValriNia.P700.XML;

namespace ValriNia.P700.Remoter.Impl
{
	/// <summary>
	/// 修改参数
	/// </summary>
	public abstract class BaseUpdateDeviceRemoter : IUpdateDeviceRemoter
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Translates the error title and the timeout and failure messages shown by OnError and
		/// OnDataReceived.
		/// </summary>
		[AppResource("LanguageHelper")]
		public TorvoLin.ILanguageHelper LanguageHelper;

		/// <summary>
		/// Its RootGUI is used with BeginInvoke to queue the error message boxes rather than show
		/// them directly from the calling callback.
		/// </summary>
		[AppResource("GUIStack")]
		public TorvoLin.IGUIStack GUIStack;

		/// <summary>
		/// 获取设备XML
		/// </summary>
		/// <param name="param">参数</param>
		/// <returns>XML文档</returns>
		public abstract XmlDocument GetDeviceXml(JToken param);

		/// <summary>
		/// 修改数据
		/// </summary>
		/// <param name="param">参数</param>
		public void UpdateDevice(JToken param)
		{
			// The card id is kept as a task resource, and a reply is only accepted when the
			// receiving card id matches it.
			string networkCardId = param.Value<string>("NetworkCardId");
			string ipAddress = param.Value<String>("IPAddress");

			ITTInstance task = new TTInstanceImpl();

			ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.Enable = true;
            uiWorker.OnCreateUI = () => new UpdateChannelGroupRemoteTaskPage();
            task.UIWorker = uiWorker;

			ITTCheckWorker checkWorker = new TTCheckWorkerImpl();
			// The check worker starts disabled because OnCheckTask needs buffer.SendTime, which is
			// set only by Send; it is enabled once the first frame has gone out.
			checkWorker.Enable = false;
			// These 6 and 12 match the literals in OnCheckTask (six resends, 12-second timeout);
			// change both places together or they disagree.
			checkWorker.ErrorMax = 6;
			checkWorker.Interval = 12;
			checkWorker.OnCheck = OnCheckTask;
			checkWorker.OnError = OnError;
			task.CheckWorker = checkWorker;

			ITTMainWorker mainWorker = new TTMainWorkerImpl();
			mainWorker.OnCancel = OnCancel;
			task.MainWorker = mainWorker;

			INetworkConnector connector = new NetworkConnectorImpl();
			connector.NetworkCardId = networkCardId;
			connector.RemoteIPAddressString = ipAddress;
			connector.OnDataReceived = OnDataReceived;
			connector.Task = task;
			connector.RenderUI();
			// The resource keys added here are looked up by string in Send, OnCheckTask, OnCancel
			// and OnDataReceived, so a renamed key must be renamed everywhere.
			mainWorker.AddResource("NetworkConnector", connector);

			string requestId = RemoteTaskConstClass.GenerateRequestId();
            string method = "sytavik.event.set.config";
			mainWorker.AddResource("NetworkCardId", networkCardId);
			mainWorker.AddResource("RequestId", requestId);
			mainWorker.AddResource("RequestMethod", method);

			IFileSendBuffer buffer = new FileSendBufferImpl();
			mainWorker.AddResource("DataBuffer", buffer);

            task.Run();
			connector.Startup();

			// Cancelling is blocked while the document is loaded and the first frame sent, so
			// OnCancel never builds a cancel message before the buffer holds the file.
			ITTUI ttUI = uiWorker.TaskUI as ITTUI;
			if (ttUI != null)
				ttUI.CanCancle = false;

			XmlDocument deviceXml = GetDeviceXml(param);
            byte[] xmlBytes = P700RemoteTaskManager.GetXmlBytes(deviceXml);
            string s = Encoding.UTF8.GetString(xmlBytes);
            // GetNextFrame must run after Load and before Send, because Send reads buffer.Frame to
            // get the file position and payload of the frame it writes.
            buffer.Load(xmlBytes, 2048);
            buffer.Transmitting = false;
            buffer.GetNextFrame();

            Send(task);
            // From here on, OnCheckTask runs on the worker's schedule against the SendTime stamped
            // by the first Send.
            checkWorker.Enable = true;

			if (ttUI != null)
				ttUI.CanCancle = true;
		}

		/// <summary>
		/// 超时检查
		/// </summary>
		/// <param name="task">任务</param>
		/// <returns>继续标识</returns>
		private bool OnCheckTask(object task)
		{
			// Returns true whenever the task, worker or buffer is missing, or no send time is
			// known, so a timeout is reported only for a frame actually sent.
			bool taskContinue = true;

			if (task == null)
				return taskContinue;

			ITTInstance instance = task as ITTInstance;
			if (instance == null)
				return taskContinue;

			ITTMainWorker mainWorker = instance.MainWorker;
			if (mainWorker == null)
				return taskContinue;

			IFileSendBuffer buffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
			if (buffer == null)
				return taskContinue;

			if (buffer.SendTime == null)
			{
				log.Error("无法获取当前包的发送时间");
			}
			else
			{
				DateTime now = DateTime.Now;
				TimeSpan timeSpan = now - buffer.SendTime.Value;
                TimeSpan timeoutSpan = new TimeSpan(0, 0, 12);

				// Example: a frame sent at 10:00:00 and checked at 10:00:12 has waited exactly 12
				// seconds, which already counts as a timeout.
				if (timeSpan >= timeoutSpan)
				{
					taskContinue = false;

                    // The same frame is resent because the buffer is not advanced; Send restamps
                    // SendTime, restarting the 12-second wait. ErrorCount climbs from 0 to 6, so a
                    // frame gets at most six resends, and OnDataReceived resets it to 0 after each
                    // acknowledged frame.
                    if (buffer.ErrorCount < 6)
                    {
                        buffer.ErrorCount++;

                        Send(task);
                    }
				}
			}

			return taskContinue;
		}

		/// <summary>
		/// 超时错误处理
		/// </summary>
		/// <param name="task">任务</param>
		private void OnError(object task)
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

			// The message box is queued through RootGUI and owned by the task's form, so it shows
			// in front of the task page.
			string title = LanguageHelper.Translate("${P700.MessageType.Error}");
			string message = LanguageHelper.Translate("${P700.UpdateDeviceConfigurationTimeout}");

			GUIStack.RootGUI.BeginInvoke(
				new MethodInvoker(
					delegate()
					{
						MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				)
			);
		}

		/// <summary>
		/// 取消
		/// </summary>
		/// <param name="task">任务</param>
		/// <returns>取消标志</returns>
		private bool OnCancel(object task)
		{
			// Every path returns true, including missing resources. The cancel message carries the
			// same method, request id, MD5 and file size as the data frames, so the device can tie
			// it to the upload.
			if (task == null)
				return true;

			ITTInstance instance = task as ITTInstance;
			if (instance == null)
				return true;

			ITTMainWorker mainWorker = instance.MainWorker;
			if (mainWorker == null)
				return true;

			IFileSendBuffer buffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
			if (buffer == null)
				return true;

			INetworkConnector connector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
			if (connector == null)
				return true;

			string requestId = mainWorker.GetResource("RequestId") as string;
			string method = mainWorker.GetResource("RequestMethod") as string;

			byte[] cancelBytes = P700RemoteTaskManager.GetCancelBytes(method, requestId, buffer.MD5, buffer.FileSize);
			connector.Send(cancelBytes);

			return true;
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

			IFileSendBuffer buffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
			if (buffer == null)
				return;

			ITTCheckWorker checkWorker = instance.CheckWorker;
			if (checkWorker == null)
				return;

			ITTUIWorker uiWorker = instance.UIWorker;
			if (uiWorker == null)
				return;

			ITTUI taskUI = uiWorker.TaskUI as ITTUI;
			if (taskUI == null)
				return;

			Form form = uiWorker.TaskUI as Form;
			if (form == null)
				return;

			JToken clientData = source as JToken;
			if (clientData == null)
				return;

			object taskLock = mainWorker.TaskLock;
			if (taskLock == null)
				return;

			// All reply handling runs under the task lock; the early returns inside release it
			// through the lock statement.
			lock (taskLock)
			{
				// 收到服务端的回应,需要在任务中记录连接任务是否成功
				string json = null;
				if (RemoteTaskConstClass.TryGetJson(dataBytes, out json))
				{
					if (String.IsNullOrEmpty(json))
						return;

					string title = LanguageHelper.Translate("${P700.MessageType.Error}");
					string message = LanguageHelper.Translate("${P700.UpdateDeviceConfigurationError}");

                    // A reply that is valid JSON but not an object becomes null here and is
                    // ignored.
                    JToken reply = JToken.Parse(json) as JObject;
				    if (reply == null)
				        return;

					string taskNetworkCardId = mainWorker.GetResource("NetworkCardId") as string;
					string taskRequestId = mainWorker.GetResource("RequestId") as string;
					string taskMethod = mainWorker.GetResource("RequestMethod") as string;

					string networkCardId = clientData.Value<string>("NetworkCardId");
					string id = reply.Value<string>("id");
                    string method = reply.Value<string>("method");
                    int code = reply.Value<int>("code");

					// Replies for another card, another method or another request id are dropped
					// silently, so stale or unrelated replies never move the upload forward.
					if (networkCardId != taskNetworkCardId)
						return;
                    if (method != taskMethod)
                        return;
                    if (id != taskRequestId)
						return;

					if (code == 0)
					{
                        long seek = reply.Value<long>("file_seek");
                        // The device echoes file_seek for the frame it received. Example: with
                        // frames at positions 0 and 2048, a reply of 2048 while the current frame
                        // is at 2048 advances to the next frame or finishes.
                        if (seek == buffer.Frame.FileSeek)
                        {
                            // When no frame is left, the acknowledged frame was the last one, and
                            // stopping the task ends the upload successfully.
                            if (buffer.HasNextFrame())
                            {
                                buffer.GetNextFrame();

                                buffer.ErrorCount = 0;

                                Send(task);
                            }
                            else
                            {
                                mainWorker.Status = TaskStatusEnum.Stop;
                            }
                        }
                        else
                        {
                            // A position that does not match the current frame means the two sides
                            // disagree about the transfer, so it is treated as fatal rather than
                            // resent.
                            log.Warn("文件传输异常，文件位置无法对应：[" + seek + "," + buffer.Frame.FileSeek + "]");

                            GUIStack.RootGUI.BeginInvoke(
                                new MethodInvoker(
                                    delegate()
                                    {
                                        MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                )
                            );

							mainWorker.Status = TaskStatusEnum.Stop;
                        }
					}
					else
					{
						// Any nonzero code aborts the whole upload; there is no resend on an error
						// reply.
						log.Error("文件传输错误，错误码：" + code);

						GUIStack.RootGUI.BeginInvoke(
							new MethodInvoker(
								delegate()
								{
									MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
							)
						);

						mainWorker.Status = TaskStatusEnum.Stop;
					}
				}
			}
		}
        
		private void Send(object task)
		{
			if (task == null)
				return;

			ITTInstance instance = task as ITTInstance;
			if (instance == null)
				return;

			ITTMainWorker mainWorker = instance.MainWorker;
			if (mainWorker == null)
				return;

			IFileSendBuffer buffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
			if (buffer == null)
				return;

			INetworkConnector connector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
			if (connector == null)
				return;

			string requestId = mainWorker.GetResource("RequestId") as string;
			string method = mainWorker.GetResource("RequestMethod") as string;
		    string progress = "continue";
            // Progress marks the frame's place in the file. "end" is checked last and overrides
            // "begin", so a file of one frame is sent as "end". Example: three frames go out as
            // begin, continue, end.
            if (buffer.Frame.FileSeek == 0)
            {
                progress = "begin";
            }
            if (!buffer.HasNextFrame())
            {
                progress = "end";
            }

            byte[] dataBytes = P700RemoteTaskManager.GetDataBytes(buffer.Frame, method, requestId, buffer.MD5, buffer.FileSize, progress);
            // The time is stamped before sending, so OnCheckTask measures the wait from the moment
            // this frame was handed to the connector.
            buffer.SendTime = DateTime.Now;
            connector.Send(dataBytes);
		}
	}
}
