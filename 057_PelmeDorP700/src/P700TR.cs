/*
 * Entry point for the P700 category. Open asks the business module to start the project and then
 * takes the P700TRExplorer bean from the session. GetExplorer returns that explorer, or an error
 * label when Open has not produced one. GetDevice returns the P700TCD bean only when /CPU/GetCPU
 * yields a device. Close shuts the explorer UI and releases the session, the client and the
 * application.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows;
using System.Windows.Forms;

namespace PelmeDor.P700
{
    [AppConfig(Name = "P700TR", Type = typeof(PelmeDor.ITRInstance))]
    public class P700TR : ITRInstance
    {
        public static Logger log = LogManager.GetCurrentClassLogger();

        private P700TRExplorer __Explorer = null!;

        [AppResource]
        public IApplication Application = null!;

        [AppResource]
        public IAppSession AppSession = null!;

        [AppResource]
        public IEventServerClient ServerClient = null!;

        public string Category
        {
            get
            {
                return "P700";
            }
        }

        /// <summary>
        /// Returns a new Label on each call while no explorer exists, so the host always gets a
        /// control to show.
        /// </summary>
        public Control GetExplorer()
        {
            if (__Explorer != null)
                return __Explorer;
            else
            {
                var l = new System.Windows.Forms.Label();
                l.Text = "发生错误，导致界面无法创建";
                return l;
            }
        }

        /// <summary>
        /// Same device query as P700TCD.CompileObserver; a device found makes the session hand out
        /// the P700TCD bean, otherwise null is returned.
        /// </summary>
        public PelmeDor.ITCD? GetDevice()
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
            {
                var p700 = this.AppSession.GetAppBean("P700TCD")!.GetValue<P700TCD>();
                return p700;
            }
            else
            {
                return null;
            }
        }

        public void Open()
        {
            try
            {
                log.Debug("调用业务模块打开项目");
                // 调用业务模块打开项目
                ServerClient.CreateRequest("/Business/Project/Startup", null)
                    .Success((_) =>
                    {
                        log.Debug("业务模块成功打开项目");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功打开项目");
                    })
                    .Request();

                __Explorer = AppSession.GetAppBean("P700TRExplorer")!.GetValue<P700TRExplorer>()!;
            }
            catch (Exception e)
            {
                Application.Dispose();
                log.Error(e, "运行应用时发生错误");
            }
        }

        /// <summary>
        /// Each reference is reset, and the explorer and application are null-checked, so a second
        /// call does no further work.
        /// </summary>
        public void Close()
        {
            if (__Explorer != null)
            {
                __Explorer.CloseUI();
                __Explorer = null!;
            }
            AppSession = null!;
            ServerClient = null!;
            if (Application != null)
            {
                Application.Dispose();
                Application = null!;
            }
        }
    }
}
