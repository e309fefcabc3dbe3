/*
 * Runs the two-port list query inside a TATK task instance and reports the outcome as that
 * instance's status. For non-null input it creates an instance with a UI worker that builds an
 * ETHATaskPage and a main worker, starts it, then takes the task lock. If no lock is returned, the
 * instance is shut down and null is returned. Under the lock it calls the list service. When that
 * result's Error is false, it returns a copy without the Error field and marks the instance
 * "Stop"; otherwise it returns null and marks it "Error".
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    /**
     * <summary> 
     * PU730ETH波形板查询列表编辑页A型-C远程接口实现 
     * </summary> 
     */
    [AppService(Name = "PU730ETHCACRemoter", Type = typeof(IPU730ETHCACRemoter))]
    public class PU730ETHCACRemoterImpl : IPU730ETHCACRemoter
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("PU730ETHCAARemoter")]
        public IPU730ETHCAARemoter ETHService;

        public JToken GetETHList(JToken param)
        {
            log.Debug("获取网络端口列表...");

            JToken output = null;

            if (!(param is null))
            {
                ITTInstance instance = new TTInstanceImpl();
                ITTUIWorker uiWorker = new TTUIWorkerImpl();
                // The UI worker is given a factory for the page rather than a page object.
                uiWorker.OnCreateUI = () =>
                {
                    return new ETHATaskPage();
                };
                instance.AddObject(uiWorker);
                ITTMainWorker mainWorker = new TTMainWorkerImpl();
                instance.AddObject(mainWorker);
                instance.Run();

                // The lock is taken after Run; a null lock shuts the instance down and leaves
                // output null.
                object locker = TTLockHelper.GetTaskLock(instance);
                if (locker is null)
                {

                    instance.Shutdown();

                }
                else
                {
                    lock (locker)
                    {
                        bool error = true;

                        // The query and the status update both happen while the lock is held.
                        JToken reuslt = ETHService.GetETHList(param);
                        if (!(reuslt is null))
                        {
                            bool failed = reuslt.Value<bool>("Error");
                            if (!failed)
                            {
                                error = false;

                                // Output keeps IPAddress and MACAddress but not Error, so callers
                                // tell failure apart only by a null return.
                                string macAddress = reuslt.Value<string>("IPAddress");
                                string macAddress1 = reuslt.Value<string>("MACAddress");
                                JToken eth = reuslt["ETH1"];
                                JToken eth1 = reuslt["ETH2"];

                                output = new JObject();
                                output["IPAddress"] = macAddress;
                                output["MACAddress"] = macAddress1;
                                if (eth != null)
                                {
                                    // DeepClone gives the reply its own copies of the port objects
                                    // instead of sharing tokens with the service result.
                                    JToken eth_ = eth.DeepClone();
                                    output["ETH1"] = eth_;
                                }
                                if (eth1 != null)
                                {
                                    JToken eth1_ = eth1.DeepClone();
                                    output["ETH2"] = eth1_;
                                }

                                instance.UpdateStatus("Stop");
                            }
                        }

                        // Covers both a null result and one whose Error is true; output stays null
                        // in both cases.
                        if (error)
                        {
                            instance.UpdateStatus("Error");
                        }
                    }
                }
            }

            log.Debug("获取完成");

            return output;
        }

    }
}
