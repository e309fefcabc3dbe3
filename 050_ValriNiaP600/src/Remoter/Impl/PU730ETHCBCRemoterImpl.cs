/*
 * Runs the port update as a task. UpdateETHList builds and runs a task instance with a UI worker
 * that creates an ETHBTaskPage and with a main worker. It then takes that task's lock, calls the
 * service registered as PU730ETHCBARemoter while holding it, and reports "Succeed" or "Failed"
 * through UpdateStatus. The caller gets no result back.
 */
using Mimevan.Tools.App.Local;
using NLog;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU730ETHCBCRemoter", Type = typeof(IPU730ETHCBCRemoter))]
    public class PU730ETHCBCRemoterImpl : IPU730ETHCBCRemoter
    {
        ///////////////////////////////////////////////////////////////////
        //
        // CC
        private static Logger log = LogManager.GetCurrentClassLogger();

        // ETH
        [AppResource("PU730ETHCBARemoter")]
        public IPU730ETHCBARemoter ETHService;

        /// <summary>
        /// A null param exits before any task is created.
        /// </summary>
        public void UpdateETHList(JToken param)
        {
            log.Debug("修改网络端口...");
            if (param == null) { goto Finished; }

            ITTInstance ttI = new TTInstanceImpl(); // 创建一个任务
            ITTUIWorker ttU = new TTUIWorkerImpl();
            ttU.OnCreateUI = () => new ETHBTaskPage();
            ttI.AddObject(ttU);

            ITTMainWorker ttO = new TTMainWorkerImpl();
            ttI.AddObject(ttO);
            ttI.Run();

            // Without a lock object, the task is shut down and no status is reported.
            object ttLock = TTLockHelper.GetTaskLock(ttI);
            if (ttLock == null)
            {
                ttI.Shutdown();
                goto Finished;
            }

            // 默认按失败处理
            bool ttStatusShutdown = true;

            // 锁任务
            lock (ttLock)
            {
                // 写配置
                if (ETHService.UpdateETHList(param))
                {
                    ttStatusShutdown = false;
                    ttI.UpdateStatus("Succeed");
                }

                // Still true only when UpdateETHList returned false.
                if (ttStatusShutdown)
                {
                    ttI.UpdateStatus("Failed");
                }
            }
            // <-- 退出点
        Finished:
            log.Debug("修改完成");
        }
    }
}
