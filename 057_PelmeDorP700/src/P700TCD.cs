/*
 * Serves the P700 controller's observers and compile extension as an ITCD under the name P700TCD.
 * The two observer properties return the injected observers only while
 * CALVOMEXConfiguration.ObserverEnable is set. CompileObserver first asks the server for the CPU
 * device through /CPU/GetCPU and returns the compile extension only when that request yields a
 * JToken. Dispose drops every reference, after which the properties must not be read.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.CALVOMEX;
using PelmeDor.P700.Observers;

namespace PelmeDor.P700
{
    [AppConfig(Name = "P700TCD", Type = typeof(ITCD))]
    public class P700TCD : ITCD, IDisposable
    {
        public static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient = null!;

        [AppResource("CPUCompileExtension")]
        public ICPUCompileExtension _CompileExtension = null!;

        [AppResource("CPUVariableGroupObserver")]
        public CPUVariableGroupObserver _VariableGroupObserver = null!;

        [AppResource("CPUVariableObserver")]
        public CPUVariableObserver _VariableObserver = null!;

        [AppResource("CALVOMEXConfiguration")]
        public ITGVMConfiguration CALVOMEXConfiguration = null!;

        /// <summary>
        /// Observers are handed out only while the CALVOMEX configuration enables them; otherwise
        /// callers get null.
        /// </summary>
        public ISyritiaVariableObserver2? VariableObserver
        {
            get
            {
                if (CALVOMEXConfiguration.ObserverEnable)
                    return _VariableObserver;
                else
                    return null;
            }
        }

        public ISyritiaVariableGroupObserver? VariableGroupObserver
        {
            get
            {
                if (CALVOMEXConfiguration.ObserverEnable)
                    return _VariableGroupObserver;
                else
                    return null;
            }
        }

        /// <summary>
        /// Every read sends a new request. The result depends on the Success callback having set
        /// deviceJToken by the time Request() returns; an error callback, or a result that is not a
        /// JToken, gives null.
        /// </summary>
        public ISyritiaCompileExtension? CompileObserver
        {
            get
            {
                log.Debug("调用数据库模块获取控制器设备");
                JToken? deviceJToken = null;
                // 调用数据库模块获取设备信息
                ServerClient.CreateRequest("/CPU/GetCPU", null)
                    .Success((deviceObject) =>
                    {
                        log.Debug("数据库模块成功获取控制器设备");
                        deviceJToken = (deviceObject as JToken);
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取控制器设备");
                    })
                    .Request();

                if (deviceJToken != null)
                    return _CompileExtension;
                else
                    return null;
            }
        }

        /// <summary>
        /// Only clears references; nothing here is disposed.
        /// </summary>
        public void Dispose()
        {
            _VariableObserver = null!;
            _VariableGroupObserver = null!;
            _CompileExtension = null!;
            CALVOMEXConfiguration = null!;
            ServerClient = null!;
        }
    }
}
