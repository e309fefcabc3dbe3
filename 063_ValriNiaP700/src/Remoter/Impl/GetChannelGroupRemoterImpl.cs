/*
 * Fetches a device's channel-controller configuration as XML over the network, in chunks, and
 * returns it as a JSON view. GetIOC stores the connector, identifiers and a receive buffer on the
 * main worker, sends a "begin" request through Restart, and then blocks the caller on an
 * AutoResetEvent. Each matching frame that OnDataReceived gets is added to the buffer. It then
 * either asks for the next chunk through Next or, on "end", parses the assembled XML and stores
 * the view as TaskResult. OnCheckTask resends when 12 seconds pass without progress, OnCancel
 * tells the device to stop, and OnError reports a failed fetch. All of them share state only
 * through the main worker's resources and the buffer's SendTime, ErrorCount and FileSeek.
 */
using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ValriNia.Common.TATK;
using ValriNia.P700.XML;

namespace ValriNia.P700.Remoter.Impl
{
    [AppService(Name = "GetChannelGroupRemoter", Type = typeof(IGetChannelGroupRemoter))]
    public class GetChannelGroupRemoterImpl : IGetChannelGroupRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used only to reach RootGUI for queuing error dialogs, so it must be set before OnError
        /// or a failed transfer needs it.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 多国语言转换器
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// 通道设备配置XML读取器
        /// </summary>
        [AppResource("IOCXmlReader")]
        public IIOCXmlReader IOCXmlReader;

        /// <summary>
        /// Blocks the calling thread until the event handed to mainWorker.ARE is signalled. It
        /// returns the JSON view stored by OnDataReceived, or null if the transfer ended without
        /// one.
        /// </summary>
        public JToken GetIOC(JToken param)
        {
            #region 解包

            string networkCardId = param.Value<String>("NetworkCardId");

            string ipAddress = param.Value<String>("IPAddress");

            #endregion 解包

            #region 任务实例

            ITTInstance taskInstance = new TTInstanceImpl();

            #endregion 任务实例

            #region 界面工

            ITTUIWorker uiWorker = new TTUIWorkerImpl()
            {
                Enable = true,
                OnCreateUI = () => new GetChannelGroupRemoteTaskPage(),
            };
            taskInstance.UIWorker = uiWorker;

            #endregion 界面工

            #region 判定工

            // OnCheckTask does not read Interval or ErrorMax. It uses its own 12-second and
            // 6-retry limits, so changing these values alone does not change its thresholds.
            ITTCheckWorker checkWorker = new TTCheckWorkerImpl()
            {
                Enable = true,
                ErrorMax = 6,
                Interval = 12,
                OnCheck = OnCheckTask,
                OnError = OnError,
            };
            taskInstance.CheckWorker = checkWorker;

            #endregion 判定工

            #region 主工

            ITTMainWorker mainWorker = new TTMainWorkerImpl()
            {
                OnCancel = OnCancel,
            };
            taskInstance.MainWorker = mainWorker;
            
            // The event is created unsignalled, so the WaitOne below cannot return until something
            // holding mainWorker.ARE sets it.
            AutoResetEvent are = new AutoResetEvent(false);

            mainWorker.ARE = are;

            #endregion 主工

            #region 网络连接器

            INetworkConnector networkConnector = new NetworkConnectorImpl()
            {
                NetworkCardId = networkCardId,

                RemoteIPAddressString = ipAddress,

                OnDataReceived = OnDataReceived,

                Task = taskInstance,
            };
            networkConnector.RenderUI();

            #endregion 网络连接器

            #region 资源初始化

            mainWorker.AddResource("NetworkConnector", networkConnector);

            string requestId = RemoteTaskConstClass.GenerateRequestId();

            string requestMethod = "sytavik.event.get.io";

            mainWorker.AddResource("NetworkCardId", networkCardId);

            mainWorker.AddResource("RequestId", requestId);

            mainWorker.AddResource("RequestMethod", requestMethod);

            // The buffer collects chunks by offset and also holds the retry state: the last send
            // time, the error count and the last seek position.
            IFileReceiveBuffer dataBuffer = new FileReceiveBufferImpl();

            mainWorker.AddResource("DataBuffer", dataBuffer);

            #endregion 资源初始化

            #region 运行任务

            taskInstance.Run();

            networkConnector.Startup();

            // The first request always starts at offset 0 and records SendTime, which OnCheckTask
            // needs in order to measure its delay.
            Restart(taskInstance);

            #endregion 运行任务

            #region 等待一下

            are.WaitOne();

            // Closing the event after the wait means that any later Set on mainWorker.ARE would
            // reach a disposed handle.
            are.Close();
            are = null;
            #endregion 等待一下

            #region 任务结果

            // The cast gives null when TaskResult was never assigned, for example after a failed
            // XML parse.
            JToken result = mainWorker.TaskResult as JToken;

            #endregion 任务结果

            return result;
        }

        /// <summary>
        /// 当检查任务时
        /// </summary>
        /// <param name="task">任务实例</param>
        /// <returns>继续任务</returns>
        private bool OnCheckTask(object task)
        {
            #region 前置条件

            // Returning true keeps the task going. Only a send older than 12 seconds makes this
            // method return false.
            bool goOn = true;

            if (task == null)
            {
                return goOn;
            }

            ITTInstance taskInstance = task as ITTInstance;

            if (taskInstance == null)
            {
                return goOn;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;

            if (mainWorker == null)
            {
                return goOn;
            }

            IFileReceiveBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileReceiveBuffer;

            if (dataBuffer == null)
            {
                return goOn;
            }

            #endregion 前置条件

            #region 任务调度

            // Without a SendTime the elapsed time cannot be measured, so the method logs the
            // problem and lets the task go on.
            if (!dataBuffer.SendTime.HasValue)
            {
                if(log != null)
                {
                    log.Error("无法获取当前包的发送时间");
                }
            }
            else
            {
                DateTime now = DateTime.Now;

                TimeSpan d0 = now - dataBuffer.SendTime.Value;

                TimeSpan d1 = new TimeSpan(0, 0, 12);

                // Example: if the last send was at t=0 and the check runs at t=13 s, then d0 = 13
                // s, which is at least 12 s, so the method returns false and resends once.
                if (d0 >= d1)
                {
                    goOn = false;
                    
                    // Resends happen only while ErrorCount is below 6. At the seventh stale check
                    // the method just returns false and sends nothing.
                    if (dataBuffer.ErrorCount < 6)
                    {
                        dataBuffer.ErrorCount++;

                        // With no seek position yet, no chunk has been recorded, so the whole
                        // transfer restarts. Otherwise Next asks again from the last recorded
                        // offset.
                        if (!dataBuffer.FileSeek.HasValue)
                        {
                            //重放
                            Restart(task);
                        }
                        else
                        {
                            //继发
                            Next(task);
                        }
                    }
                }
            }

            #endregion 任务调度

            return goOn;
        }

        /// <summary>
        /// 当超时时
        /// </summary>
        /// <param name="task">任务实例</param>
        private void OnError(object task)
        {
            #region 前置条件

            if (task == null)
            {
                return;
            }

            ITTInstance taskInstance = task as ITTInstance;

            if (taskInstance == null)
            {
                return;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;

            if (mainWorker == null)
            {
                return;
            }

            ITTUIWorker uiWorker = taskInstance.UIWorker;

            if (uiWorker == null)
            {
                return;
            }

            Form form = uiWorker.TaskUI as Form;

            if (form == null)
            {
                return;
            }

            #endregion 前置条件

            // This handler only shows the fetch-timeout text and leaves the task status and
            // TaskResult alone.
            string title = LanguageHelper.Translate("${P700.MessageType.Error}");

            string message = LanguageHelper.Translate("${P700.GetIOTimeout}");

            GUIStack.RootGUI.BeginInvoke((MethodInvoker)delegate ()
            {
                MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            });
        }

        /// <summary>
        /// Returns true on every path, including when any prerequisite is missing, so cancelling is
        /// never blocked by this method.
        /// </summary>
        private bool OnCancel(object task)
        {
            #region 前置条件

            if (task == null)
            {
                return true;
            }

            ITTInstance taskInstance = task as ITTInstance;

            if (taskInstance == null)
            {
                return true;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;

            if (mainWorker == null)
            {
                return true;
            }

            INetworkConnector networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;

            if (networkConnector == null)
            {
                return true;
            }

            #endregion 前置条件

            string requestId = mainWorker.GetResource("RequestId") as string;

            string requestMethod = mainWorker.GetResource("RequestMethod") as string;

            string timestamp = RemoteTaskConstClass.GenerateTimestamp();

            JToken json = new JObject();

            json["id"] = requestId;

            json["method"] = requestMethod;

            // The cancel message reuses the request id and method, so the device can tie it to the
            // running transfer.
            json["cmd"] = "cancel";

            json["time"] = timestamp;

            byte[] data = RemoteTaskConstClass.ToByteArray(json);

            networkConnector.Send(data);

            return true;
        }

        /// <summary>
        /// 当数据接收时
        /// </summary>
        /// <param name="task">源头任务</param>
        /// <param name="source">数据源</param>
        /// <param name="data">网络数据</param>
        private void OnDataReceived(object task, object source, byte[] data)
        {
            #region 前置条件

            if(task == null)
            {
                return;
            }

            ITTInstance taskInstance = task as ITTInstance;

            if (taskInstance == null)
            {
                return;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;

            if (mainWorker == null)
            {
                return;
            }

            IFileReceiveBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileReceiveBuffer;

            if (dataBuffer == null)
            {
                return;
            }

            ITTCheckWorker checkWorker = taskInstance.CheckWorker;

            if (checkWorker == null)
            {
                return;
            }
            
            ITTUIWorker uiWorker = taskInstance.UIWorker;

            if (uiWorker == null)
            {
                return;
            }

            ITTUI ui = uiWorker.TaskUI as ITTUI;

            if (ui == null)
            {
                return;
            }

            // The same TaskUI object must be both an ITTUI, which is used to turn off cancel, and
            // a Form, which owns the error dialog. Otherwise every frame is dropped.
            Form form = uiWorker.TaskUI as Form;

            if (form == null)
            {
                return;
            }
            
            JToken json = source as JToken;

            if (json == null)
            {
                return;
            }

            object taskLock = mainWorker.TaskLock;

            if (taskLock == null)
            {
                return;
            }

            #endregion 前置条件

            #region 任务处理

            lock (taskLock)
            {
                object packObj = null;

                // Replies in this exchange are binary FileDataStruct frames, not JSON text, so
                // they are decoded with TryGetObject rather than TryGetJson.
                if (!RemoteTaskConstClass.TryGetObject(data, typeof(FileDataStruct), out packObj))
                {
                    return;
                }

                if (packObj == null)
                {
                    return;
                }

                FileDataStruct pack = (FileDataStruct)packObj;

                if (pack == null)
                {
                    return;
                }

                string networkCardId = mainWorker.GetResource("NetworkCardId") as string;

                string requestId = mainWorker.GetResource("RequestId") as string;

                string requestMethod = mainWorker.GetResource("RequestMethod") as string;

                string packNetworkCardId = json.Value<string>("NetworkCardId");

                string packRequestId = pack.RequestId;

                string packMethodName = pack.MethodName;

                // Frames for another card, method or request return here without touching the
                // buffer or the retry state.
                if(packNetworkCardId != networkCardId)
                {
                    return;
                }

                if(packMethodName != requestMethod)
                {
                    return;
                }

                if(packRequestId != requestId)
                {
                    return;
                }

                // Stores the first BufSize bytes of Buffer at the frame's offset. For example, a
                // 1024-byte Buffer with BufSize 300 stores 300 bytes at pack.FileSeek. Take stops
                // early if BufSize exceeds the array length.
                dataBuffer.AddFrame(pack.FileSeek, (from i in (from i in pack.Buffer select i).Skip(0) select i).Take(pack.BufSize).ToArray());

                if (pack.Cmd == "end")
                {
                    #region 任务结束

                    JToken view = null;

                    // Turning off the check worker stops OnCheckTask from resending while the
                    // final frame is processed, and the UI no longer offers cancel.
                    checkWorker.Enable = false;

                    ui.CanCancle = false;

                    string xml = dataBuffer.GetDataString();

                    if (string.IsNullOrEmpty(xml))
                    {
                        if (log != null)
                        {
                            log.Error("无法获取通道控制器的字符串");
                        }
                    }
                    else
                    {
                        XmlDocument doc = new XmlDocument();

                        // With no resolver, LoadXml does not fetch external resources referenced
                        // by the received text.
                        doc.XmlResolver = null;

                        bool loaded = true;

                        try
                        {
                            doc.LoadXml(xml);
                        }
                        catch (Exception ex)
                        {
                            if (log != null)
                            {
                                log.Error(ex, "无法将通道控制器的字符串转化为XML文档");
                            }

                            loaded = false;
                        }

                        if (loaded)
                        {
                            // Only the first child element named LOC directly under the root is
                            // read. An XML file without one counts as a failure.
                            XmlNode node = doc.DocumentElement.SelectSingleNode("LOC");

                            if (node == null)
                            {
                                if (log != null)
                                {
                                    log.Error("无法获取通道控制器节点");
                                }
                            }
                            else
                            {
                                view = IOCXmlReader.ToView(node);

                                if (view == null)
                                {
                                    if (log != null)
                                    {
                                        log.Error("无法将通道控制器节点转化为通道控制器视图");
                                    }
                                }
                            }
                        }
                    }
                    
                    // Every failure path above leaves view null, so the user sees one generic
                    // error, TaskResult stays unset, and GetIOC returns null.
                    if (view == null)
                    {
                        string title = LanguageHelper.Translate("${P700.MessageType.Error}");

                        string message = LanguageHelper.Translate("${P700.GetIOError}");

                        GUIStack.RootGUI.BeginInvoke((MethodInvoker)delegate ()
                        {
                            MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        });
                    }
                    else
                    {
                        mainWorker.TaskResult = view;
                    }

                    // The task stops on "end" whether or not the XML produced a view.
                    mainWorker.Status = TaskStatusEnum.Stop;

                    #endregion 任务结束
                }
                else
                {
                    // Any command other than "end" asks for the next chunk right away, so each
                    // received frame triggers exactly one new request.
                    Next(task);
                }
            }

            #endregion 任务处理
        }

        /// <summary>
        /// Sends a "begin" request from offset 0. It is used for the first send and for retries
        /// that happen before any chunk has arrived.
        /// </summary>
        private void Restart(object task)
        {
            #region 前置条件

            if (task == null)
            {
                return;
            }

            ITTInstance taskInstance = task as ITTInstance;

            if (taskInstance == null)
            {
                return;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;

            if (mainWorker == null)
            {
                return;
            }

            IFileReceiveBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileReceiveBuffer;

            if (dataBuffer == null)
            {
                return;
            }

            INetworkConnector networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;

            if (networkConnector == null)
            {
                return;
            }

            #endregion 前置条件

            #region 下发任务

            string requestId = mainWorker.GetResource("RequestId") as string;

            string requestMethod = mainWorker.GetResource("RequestMethod") as string;

            string timestamp = RemoteTaskConstClass.GenerateTimestamp();

            // Resetting SendTime before sending makes OnCheckTask measure the 12 seconds from this
            // request instead of from the earlier one.
            dataBuffer.SendTime = DateTime.Now;

            JToken json = new JObject();

            json["id"] = requestId;

            json["method"] = requestMethod;

            json["cmd"] = "begin";

            json["file_seek"] = 0;

            json["time"] = timestamp;

            byte[] data = RemoteTaskConstClass.ToByteArray(json);

            networkConnector.Send(data);

            #endregion 下发任务
        }

        /// <summary>
        /// Sends a "continue" request from the buffer's recorded seek position. It is used after
        /// each non-final frame and for retries once a chunk has been recorded.
        /// </summary>
        private void Next(object task)
        {
            #region 前置条件

            if (task == null)
            {
                return;
            }

            ITTInstance taskInstance = task as ITTInstance;

            if (taskInstance == null)
            {
                return;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;

            if (mainWorker == null)
            {
                return;
            }

            IFileReceiveBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileReceiveBuffer;

            if (dataBuffer == null)
            {
                return;
            }

            INetworkConnector networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;

            if (networkConnector == null)
            {
                return;
            }

            #endregion 前置条件

            #region 下发任务

            string requestId = mainWorker.GetResource("RequestId") as string;

            string requestMethod = mainWorker.GetResource("RequestMethod") as string;

            string timestamp = RemoteTaskConstClass.GenerateTimestamp();

            dataBuffer.SendTime = DateTime.Now;

            JToken json = new JObject();

            json["id"] = requestId;

            json["method"] = requestMethod;

            json["cmd"] = "continue";

            // FileSeek must already have a value here. Nullable.Value throws
            // InvalidOperationException when it does not.
            json["file_seek"] = dataBuffer.FileSeek.Value;

            json["time"] = timestamp;

            byte[] data = RemoteTaskConstClass.ToByteArray(json);

            networkConnector.Send(data);

            #endregion 下发任务
        }
    }
}
