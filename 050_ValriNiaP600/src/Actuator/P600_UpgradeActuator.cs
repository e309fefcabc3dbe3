/*
 * Fetches a firmware upgrade file for each device model over the event bus while a waiting box is
 * shown. Each actuator's GetFile builds a task instance, adds a UI worker that creates
 * UpgradeFileTaskRunPage and a main worker, and runs it. It then takes the instance's task lock,
 * sends the caller's parameter to the matching /Business/Upgrade/<model>/GetFile route declared in
 * P600_Server.cs, and sets the instance status to Stop. If no lock is returned, the instance is
 * shut down, no request is sent and null comes back. The /Actuator/Upgrade controllers pass their
 * string parameter straight to the actuator service registered under the name they request.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Actuator
{
    /// <summary>
    /// Waiting box shown while an upgrade file is fetched; the actuators create it through the UI
    /// worker's OnCreateUI factory rather than constructing it directly.
    /// </summary>
    public class UpgradeFileTaskRunPage : WaitingBoxForm, ITTUI
    {
        public UpgradeFileTaskRunPage()
        {
            // The translated prompt is set while layout is suspended, and ResumeLayout(true) then
            // lays out the form with the new text.
            this.SuspendLayout();
            // The placeholder key is resolved through the TATK language helper, so the prompt
            // follows the configured language.
            string textValue = TATKConfiguration.LanguageHelper.Translate("${P600.Upgrade.AnalyzingFile}");
            this.Prompt = textValue;
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Explicit interface member that maps ITTReporter.Task onto the base waiting form's Task,
        /// so the task framework and the form share one value.
        /// </summary>
        object ITTReporter.Task { get => base.Task; set => base.Task = value; }
    }
}

namespace ValriNia.P600.Actuator.Impl
{
    /// <summary>
    /// Registered under the name that DataLinkCI610UpgradeFileAActuatorController's AppResource
    /// asks for.
    /// </summary>
    [AppService(Type = typeof(IDataLinkCI610UpgradeFileAActuator), Name = "DataLinkCI610UpgradeFileAActuator")]
    public class DataLinkCI610UpgradeFileAActuatorImpl : IDataLinkCI610UpgradeFileAActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected event-bus client used to reach the business controller.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Returns the token stored by the Success callback, or null if the request fails, the
        /// result is not a JToken, or no task lock is obtained.
        /// </summary>
        public JToken GetFile(string param)
        {
            JToken fileJToken = null;

            log.Debug("获取固件升级文件...");

            ITTInstance instance = new TTInstanceImpl();

            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = () => new UpgradeFileTaskRunPage();
            // Both workers are added before Run, so they belong to the instance when it starts.
            instance.AddObject(uiWorker);

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);

            instance.Run();

            // The request is made only while holding the lock returned for this instance; a null
            // lock skips the request entirely.
            object taskLock = TTLockHelper.GetTaskLock(instance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    log.Debug("调用业务模块获取固件升级文件");
                    // This route resolves to DataLinkCI610UpgradeFileABusinessController in
                    // P600_Server.cs, and param is forwarded unchanged.
                    ServerClient.CreateRequest("/Business/Upgrade/CI610/GetFile", param)
                    .Success(fileObject =>
                    {
                        log.Debug("业务模块成功获取固件升级文件");
                        // The as cast turns a result that is not a JToken into null instead of
                        // throwing.
                        fileJToken = fileObject as JToken;
                    }).Error(ex =>
                    {
                        // A failure is only logged: the exception is not rethrown and fileJToken
                        // stays null.
                        log.Error("业务模块未能成功获取固件升级文件");
                    }).Request();

                    // Stop is set inside the lock after the request call, whether the request
                    // succeeded or failed.
                    instance.UpdateStatus("Stop");
                }
            }
            else
            {
                // Without a lock, the instance is shut down and the method returns null.
                instance.Shutdown();
            }

            log.Debug("获取完成");
            return fileJToken;
        }
    }

    /// <summary>
    /// Same flow as the CI610 actuator, but the request goes to the PU620 business route.
    /// </summary>
    [AppService(Type = typeof(IDataLinkPU620UpgradeFileAActuator), Name = "DataLinkPU620UpgradeFileAActuator")]
    public class DataLinkPU620UpgradeFileAActuatorImpl : IDataLinkPU620UpgradeFileAActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetFile(string param)
        {
            JToken fileJToken = null;

            log.Debug("获取固件升级文件...");

            ITTInstance instance = new TTInstanceImpl();

            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = () => new UpgradeFileTaskRunPage();
            instance.AddObject(uiWorker);

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);

            instance.Run();

            object taskLock = TTLockHelper.GetTaskLock(instance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    log.Debug("调用业务模块获取固件升级文件");
                    ServerClient.CreateRequest("/Business/Upgrade/PU620/GetFile", param)
                    .Success(fileObject =>
                    {
                        log.Debug("业务模块成功获取固件升级文件");
                        fileJToken = fileObject as JToken;
                    }).Error(ex =>
                    {
                        log.Error("业务模块未能成功获取固件升级文件");
                    }).Request();

                    instance.UpdateStatus("Stop");
                }
            }
            else
            {
                instance.Shutdown();
            }

            log.Debug("获取完成");
            return fileJToken;
        }
    }

    /// <summary>
    /// Same flow as the CI610 actuator, but the request goes to the PU730 business route.
    /// </summary>
    [AppService(Type = typeof(IDataLinkPU730UpgradeFileAActuator), Name = "DataLinkPU730UpgradeFileAActuator")]
    public class DataLinkPU730UpgradeFileAActuatorImpl : IDataLinkPU730UpgradeFileAActuator
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetFile(string param)
        {
            JToken fileJToken = null;

            log.Debug("获取固件升级文件...");

            ITTInstance instance = new TTInstanceImpl();

            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.OnCreateUI = () => new UpgradeFileTaskRunPage();
            instance.AddObject(uiWorker);

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);

            instance.Run();

            object taskLock = TTLockHelper.GetTaskLock(instance);
            if (taskLock != null)
            {
                lock (taskLock)
                {
                    log.Debug("调用业务模块获取固件升级文件");
                    ServerClient.CreateRequest("/Business/Upgrade/PU730/GetFile", param)
                    .Success(fileObject =>
                    {
                        log.Debug("业务模块成功获取固件升级文件");
                        fileJToken = fileObject as JToken;
                    }).Error(ex =>
                    {
                        log.Error("业务模块未能成功获取固件升级文件");
                    }).Request();

                    instance.UpdateStatus("Stop");
                }
            }
            else
            {
                instance.Shutdown();
            }

            log.Debug("获取完成");
            return fileJToken;
        }
    }
}

namespace ValriNia.P600.Actuator.Controller
{
    /// <summary>
    /// Maps /Actuator/Upgrade/CI610/GetFile to the actuator registered as
    /// DataLinkCI610UpgradeFileAActuator.
    /// </summary>
    [AppController("/Actuator/Upgrade/CI610")]
    public class DataLinkCI610UpgradeFileAActuatorController
    {
        [AppResource("DataLinkCI610UpgradeFileAActuator")]
        public IDataLinkCI610UpgradeFileAActuator FileService;

        [AppUri("GetFile")]
        public JToken GetFile([AppParameter] string param)
        {
            return FileService.GetFile(param);
        }
    }

    /// <summary>
    /// Maps /Actuator/Upgrade/PU620/GetFile to the actuator registered as
    /// DataLinkPU620UpgradeFileAActuator.
    /// </summary>
    [AppController("/Actuator/Upgrade/PU620")]
    public class DataLinkPU620UpgradeFileAActuatorController
    {
        [AppResource("DataLinkPU620UpgradeFileAActuator")]
        public IDataLinkPU620UpgradeFileAActuator FileService;

        [AppUri("GetFile")]
        public JToken GetFile([AppParameter] string param)
        {
            return FileService.GetFile(param);
        }
    }
}
