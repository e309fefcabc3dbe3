/*
 * Fetches the GSD file list from the hardware scanner endpoint while a framework task shows a
 * waiting page. The task is started, its lock obtained, and the request sent while holding that
 * lock. The task is then set to Stop, or shut down if no lock was available. Unlike the add and
 * delete actuators, it does not attach a logger GUI.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using TorvoLin.Common.TATK;
using Newtonsoft.Json.Linq;
using MessageBox = System.Windows.Forms.MessageBox;

namespace PelmeDor.Common.GSD.Actuator.Service.Impl
{
    [AppService(Name = "GetGSDFileListActuator", Type = typeof(IGetGSDFileListActuator))]
    public class GetGSDFileListActuatorImpl : IGetGSDFileListActuator
    {
        NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public Newtonsoft.Json.Linq.JToken GetFileList(string param)
        {
            this.log.Debug("获取GSD文件列表...");
            // Null is returned when the lock is missing, when the Error callback fires, or when
            // the result is not a JToken.
            JToken resultJToken = null;
            ITTInstance task = new TTInstanceImpl();
            ITTUIWorker taskUIWorker = new TTUIWorkerImpl();
            taskUIWorker.OnCreateUI = () =>
            {
                var uiTask = new GetGSDFileListTaskPage();
                return uiTask;
            };
            task.AddObject(taskUIWorker);
            ITTMainWorker taskMainWork = new TTMainWorkerImpl();
            task.AddObject(taskMainWork);
            task.Run();
            var sync = TTLockHelper.GetTaskLock(task);
            if (sync != null)
            {
                lock (sync)
                {
                    this.log.Debug("调用硬件模块获取GSD文件列表");
                    // The string parameter goes to the request unchanged, and the target is the
                    // /Hardware route rather than /Business.
                    this.ServerClient.CreateRequest("/Hardware/GSD/Scanner/GetFileList", param).Success((resultObject) =>
                    {
                        this.log.Debug("硬件模块成功获取GSD文件列表");
                        resultJToken = resultObject as JToken;
                    }).Error((Exception ex) =>
                    {
                        this.log.Error(ex, "硬件模块未能成功获取GSD文件列表");
                    }).Request();
                    task.UpdateStatus("Stop");
                }
            }
            else
            {
                task.Shutdown();
            }

            this.log.Debug("获取完成");
            return resultJToken;
        }
    }
}
