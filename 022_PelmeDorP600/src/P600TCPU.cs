/*
 * Exposes the controller's services to the host through the ITCD contract; the app container
 * injects every dependency through the AppResource attributes. The two observer properties return
 * their injected observers only while the CALVOMEX configuration's ObserverEnable flag is set, and
 * null otherwise, so callers must handle null. The flag is read on every get. The compile
 * extension is handed out only after a "/CPU/GetDevice" request on the event server client yields
 * a JToken, so each read of CompileObserver issues a fresh request. Dispose only clears the
 * references and does not dispose the injected objects.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P600.Observers;
using PelmeDor.Common.CALVOMEX;

namespace PelmeDor.P600
{
    /// <summary>
    /// Controller device object handed to the host; each observer is exposed only while the CALVOMEX
    /// configuration enables observation.
    /// </summary>
    [AppConfig(Name = "P600TCPU", Type = typeof(ITCD))]
    public class P600TCPU : ITCD
    {
        /// <summary>
        /// 日志类
        /// </summary>
        public static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("CPUCompileExtension")]
        public ICPUCompileExtension _CompileExtension;

        [AppResource("CPUVariableGroupObserver")]
        public CPUVariableGroupObserver _VariableGroupObserver;

        [AppResource("CPUVariableObserver")]
        public CPUVariableObserver _VariableObserver;

        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration CALVOMEXConfiguration;

        public ISyritiaVariableObserver2 VariableObserver
        {
            get
            {
                if (CALVOMEXConfiguration.ObserverEnable)
                    return _VariableObserver;
                else
                    return null;
            }
        }

        public ISyritiaVariableGroupObserver VariableGroupObserver
        {
            get
            {
                if (CALVOMEXConfiguration.ObserverEnable)
                    return _VariableGroupObserver;
                else
                    return null;
            }
        }

        public ISyritiaCompileExtension CompileObserver
        {
            get
            {
                log.Debug("调用数据库模块获取控制器设备");
                JToken deviceJToken = null;
                ServerClient.CreateRequest("/CPU/GetDevice")
                    .Success(deviceObject =>
                    {
                        log.Debug("数据库模块成功获取控制器设备");
                        deviceJToken = deviceObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取控制器设备");
                    })
                    .Request();
                // deviceJToken is checked after Request() returns, so the extension is returned
                // only if the Success callback has already stored a JToken by then. An error, or a
                // result that is not a JToken, gives null.
                if (deviceJToken != null)
                    return _CompileExtension;
                else
                    return null;
            }
        }

        public void Dispose()
        {
            _VariableObserver = null;
            _VariableGroupObserver = null;
            _CompileExtension = null;
            CALVOMEXConfiguration = null;
            ServerClient = null;
        }
    }
}
