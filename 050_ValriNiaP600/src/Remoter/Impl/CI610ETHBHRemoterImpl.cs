/*
 * Applies new network port settings through the CI610ETHBFRemoter service, while tracking the work
 * as a task shown by ETHBTaskPage. UpdateETH requires a non-empty IPAddress in the input, then
 * runs a task with a UI worker and a main worker. Inside the task lock it passes the whole JToken
 * to ETHService.UpdateETH, marking the task Succeed when that returns true and Failed otherwise.
 * Null input, an empty IPAddress or a missing lock ends the call with no status update.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "CI610ETHBHRemoter", Type = typeof(ICI610ETHBHRemoter))]
    public class CI610ETHBHRemoterImpl : ICI610ETHBHRemoter
    {
        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("CI610ETHBFRemoter")]
        public ICI610ETHBFRemoter ETHService;

        public void UpdateETH(JToken param)
        {
            //-----------------------------------------------------
            log.Debug("修改网络端口...");
            if (param == null) goto ret;
            //-----------------------------------------------------
            string ipv4_address = param.Value<string>("IPAddress");
            // Only IPAddress is checked here; the whole param object, with any other fields, goes
            // to UpdateETH as is.
            if (string.IsNullOrEmpty(ipv4_address) == true) goto ret;
            //-----------------------------------------------------
            ITTInstance task = new TTInstanceImpl();
            ITTUIWorker ui_worker = new TTUIWorkerImpl();
            ui_worker.OnCreateUI = () => new ETHBTaskPage();
            task.AddObject(ui_worker);
            ITTMainWorker main_worker = new TTMainWorkerImpl();
            task.AddObject(main_worker);
            task.Run();
            var task_lock = TTLockHelper.GetTaskLock(task);
            // Without a lock the task is shut down and nothing is sent to the service.
            if (task_lock == null) { task.Shutdown(); goto ret; }
            //-----------------------------------------------------
            bool is_error = true;
            bool resut = false;
            lock (task_lock)
            {
                resut = ETHService.UpdateETH(param);
                if (resut == true) { is_error = false; task.UpdateStatus("Succeed"); }
                if (is_error == true) task.UpdateStatus("Failed");
            }
            //-----------------------------------------------------
            ret:
            log.Debug("修改完成");
        }
    }
}
