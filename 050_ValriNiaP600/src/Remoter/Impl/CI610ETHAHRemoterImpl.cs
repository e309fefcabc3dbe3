/*
 * Gets a network port's name, addresses and MAC by delegating to the CI610ETHAFRemoter service,
 * while tracking the work as a task with a UI page. GetETH creates a task holding a UI worker,
 * which builds an ETHATaskPage, and a main worker, then runs it. It takes the task's lock from
 * TTLockHelper and, inside that lock, calls ETHService.GetETH. The task is marked Stop on success
 * and Error otherwise. The method returns a new object with Name, IPAddress, SubNetMask, Gateway
 * and MACAddress. It returns null on empty input, a missing lock or an error reply.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "CI610ETHAHRemoter", Type = typeof(ICI610ETHAHRemoter))]
    public class CI610ETHAHRemoterImpl : ICI610ETHAHRemoter
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Filled from the resource named CI610ETHAFRemoter; GetETH calls it with no null check, so
        /// it must be set before use.
        /// </summary>
        [AppResource("CI610ETHAFRemoter")]
        public ICI610ETHAFRemoter ETHService;

        public JToken GetETH(string param)
        {
            //-----------------------------------------------------
            log.Debug("获取网络端口...");
            JToken result = null;
            //-----------------------------------------------------
            if (string.IsNullOrEmpty(param) == true) goto ret;
            //-----------------------------------------------------
            ITTInstance task = new TTInstanceImpl();
            ITTUIWorker ui_worker = new TTUIWorkerImpl();
            ui_worker.OnCreateUI = () => new ETHATaskPage();
            task.AddObject(ui_worker);
            ITTMainWorker main_worker = new TTMainWorkerImpl();
            task.AddObject(main_worker);
            task.Run();
            var task_lock = TTLockHelper.GetTaskLock(task);
            // With no lock available, the task is shut down before returning null, so it is not
            // left running.
            if (task_lock == null) { task.Shutdown(); goto ret; }
            //-----------------------------------------------------
            lock (task_lock)
            {
                bool is_error = true;
                // The delegated call and the status update both happen while holding the task
                // lock, so they do not interleave with other holders of that lock.
                JToken jnetwork = ETHService.GetETH(param);
                bool error = true;
                // A null reply counts as an error; otherwise the reply's own Error flag decides.
                if (jnetwork != null) error = jnetwork.Value<bool>("Error");
                if (error == false)
                {
                    is_error = false;
                    string name = jnetwork.Value<string>("Name");
                    string ipv4_address = jnetwork.Value<string>("IPAddress");
                    string submask = jnetwork.Value<string>("SubNetMask");
                    string gateway = jnetwork.Value<string>("Gateway");
                    string mac_address = jnetwork.Value<string>("MACAddress");
                    //-----
                    result = new JObject();
                    result["Name"] = name;
                    result["IPAddress"] = ipv4_address;
                    result["SubNetMask"] = submask;
                    result["Gateway"] = gateway;
                    result["MACAddress"] = mac_address;
                    // Stop marks success here; Error is set only when is_error is still true after
                    // the branch.
                    task.UpdateStatus("Stop");
                }
                if (is_error == true) task.UpdateStatus("Error");
            }
            //-----------------------------------------------------
            ret:
            log.Debug("获取完成");
            return result;
        }
    }
}
