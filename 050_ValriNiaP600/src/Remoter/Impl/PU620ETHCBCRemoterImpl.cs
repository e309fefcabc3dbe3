/*
 * Applies a network-port update inside a task instance that displays ETHBTaskPage and ends with a
 * Succeed or Failed status. UpdateETHList runs the instance, takes its task lock, and calls the
 * PU620ETHCBARemoter resource while holding that lock. The method returns nothing, so the outcome
 * is visible only through the instance status and the log.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU620ETHCBCRemoter", Type = typeof(IPU620ETHCBCRemoter))]
    public class PU620ETHCBCRemoterImpl : IPU620ETHCBCRemoter
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("PU620ETHCBARemoter")]
        public IPU620ETHCBARemoter ETHService;

        public void UpdateETHList(JToken param)
        {
            log.Debug("修改网络端口...");

            do
            {
                if (param == null)
                {
                    break;
                }

                ITTInstance tInstance = new TTInstanceImpl();

                ITTUIWorker tUIWorker = new TTUIWorkerImpl();
                tUIWorker.OnCreateUI = () =>
                {
                    return new ETHBTaskPage();
                };
                tInstance.AddObject(tUIWorker);

                ITTMainWorker tMainWorker = new TTMainWorkerImpl();
                tInstance.AddObject(tMainWorker);

                tInstance.Run();

                // Without a task lock the instance is shut down and no update is attempted.
                var taskLock = TTLockHelper.GetTaskLock(tInstance);
                if (taskLock == null)
                {
                    // 锁未创建

                    tInstance.Shutdown();

                    break;
                }

                lock (taskLock)
                {
                    bool showError = true;

                    // The whole input parameter is passed through unchanged.
                    var ret = ETHService.UpdateETHList(param);
                    if (ret)
                    {
                        showError = false;
                        tInstance.UpdateStatus("Succeed");
                    }

                    // A false result from the update marks the instance Failed.
                    if (showError)
                    {
                        tInstance.UpdateStatus("Failed");
                    }
                }
            }
            while (false);

            log.Debug("修改完成");
        }
    }
}
