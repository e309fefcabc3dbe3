/*
 * Wraps the two-port list query in a task instance that displays ETHATaskPage and reports a final
 * status. GetETHList creates the instance with a UI worker and a main worker, runs it, and takes
 * its task lock. While holding that lock, it calls the PU620ETHCAARemoter resource. On success it
 * returns IPAddress, MACAddress and copies of ETH1 and ETH2, without the Error key, and sets
 * status Stop. On any failure it sets status Error, or shuts the instance down when no lock
 * exists, and returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU620ETHCACRemoter", Type = typeof(IPU620ETHCACRemoter))]
    public class PU620ETHCACRemoterImpl : IPU620ETHCACRemoter
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("PU620ETHCAARemoter")]
        public IPU620ETHCAARemoter ETHService;

        public JToken GetETHList(JToken param)
        {
            log.Debug("获取网络端口列表...");

            JToken result = null;

            do
            {
                if (param == null)
                {
                    break;
                }

                // Both workers are added before Run; the page itself is produced by the OnCreateUI
                // delegate rather than built here.
                ITTInstance tInstance = new TTInstanceImpl();

                ITTUIWorker tUIWorker = new TTUIWorkerImpl();
                tUIWorker.OnCreateUI = () =>
                {
                    return new ETHATaskPage();
                };
                tInstance.AddObject(tUIWorker);

                ITTMainWorker tMainWorker = new TTMainWorkerImpl();
                tInstance.AddObject(tMainWorker);

                tInstance.Run();

                // The lock is looked up only after Run; if none exists, the instance is shut down
                // and null is returned without any query.
                var taskLock = TTLockHelper.GetTaskLock(tInstance);
                if (taskLock == null)
                {
                    // 锁未创建

                    tInstance.Shutdown();

                    break;
                }

                // The task lock is held for the whole query and the status update that follows it.
                lock (taskLock)
                {
                    bool showError = true;

                    do
                    {
                        JToken ret = ETHService.GetETHList(param);
                        if (ret == null)
                        {
                            break;
                        }

                        bool error = ret.Value<bool>("Error");
                        if (error)
                        {
                            break;
                        }
                        showError = false;

                        string ipAddr = ret.Value<string>("IPAddress");
                        string macAddr = ret.Value<string>("MACAddress");

                        JToken eth1 = ret["ETH1"];
                        JToken eth2 = ret["ETH2"];

                        // The reply is built only after the inner call succeeded, so every failure
                        // path leaves result null.
                        result = new JObject();

                        result["IPAddress"] = ipAddr;
                        result["MACAddress"] = macAddr;

                        if (eth1 != null)
                        {
                            // DeepClone gives the returned object its own copies of the port
                            // objects taken from ret.
                            JToken eth1Clone = eth1.DeepClone();
                            result["ETH1"] = eth1Clone;
                        }

                        if (eth2 != null)
                        {
                            JToken eth2Clone = eth2.DeepClone();
                            result["ETH2"] = eth2Clone;
                        }

                        tInstance.UpdateStatus("Stop");
                    }
                    while (false);

                    // Setting the failure status here makes a null reply and an Error reply both
                    // end with status Error.
                    if (showError)
                    {
                        tInstance.UpdateStatus("Error");
                    }
                }
            }
            while (false);

            log.Debug("获取完成");

            return result;
        }
    }
}
