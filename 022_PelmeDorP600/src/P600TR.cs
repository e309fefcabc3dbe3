/*
 * Acts as the per-project instance the host works with: it reports its category, opens the
 * project, hands out the explorer control and the controller device, and shuts everything down.
 * Open must run before GetExplorer can return anything but a placeholder label, because only Open
 * fills the cached explorer. GetDevice queries the device through the event server client and, on
 * success, resolves the P600TCPU bean from the same app session. Close releases the explorer
 * first, then drops the session and client references and disposes the application.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Server;
using NLog;
using System;
using System.Windows.Forms;
using PelmeDor.P600.XML;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600
{
    [AppConfig(Name = "P600TR", Type = typeof(ITRInstance))]
    public class P600TR : ITRInstance
    {
        /// <summary>
        /// 日志类
        /// </summary>
        public static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 应用程序实例
        /// </summary>
        [AppResource]
        public IApplication Application;

        /// <summary>
        /// 应用程序会话
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        public string Category
        {
            get
            {
                return "P600";
            }
        }

        private P600TRExplorer __Explorer;

        /// <summary>
        /// 加载内容区的组件
        /// </summary>
        /// <returns></returns>
        public Control GetExplorer()
        {
            // A null explorer means Open has not run or has failed, so an error label is returned
            // and the host still receives a Control rather than null.
            if (__Explorer != null)
                return __Explorer;
            else
            {
                var label = new Label();
                label.Text = "发生错误，导致界面无法创建";
                return label;
            }
        }

        /// <summary>
        /// 获取设备对象
        /// </summary>
        /// <returns></returns>
        public ITCD GetDevice()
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
            // The device bean is returned only if the Success callback stored a JToken before
            // Request() returned. On error the result is null.
            if (deviceJToken != null)
                return AppSession.GetAppBean("P600TCPU").GetValue<P600TCPU>();
            else
                return null;
        }

        /// <summary>
        /// 打开方法
        /// </summary>
        public void Open()
        {
            // Any exception in this block disposes the application in the catch and leaves
            // __Explorer null, so GetExplorer then returns the error label.
            try
            {
                log.Debug("调用业务模块打开项目");
                ServerClient.CreateRequest("/Business/Project/Startup")
                    .Success(_ =>
                    {
                        log.Debug("业务模块成功打开项目");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功打开项目");
                    })
                    .Request();

                // The startup request's Error callback only logs, so a failed startup still
                // reaches this lookup unless Request itself throws.
                __Explorer = AppSession.GetAppBean("P600TRExplorer").GetValue<P600TRExplorer>();
            }
            catch (Exception ex)
            {
                //关闭应用程序
                this.Application.Dispose();
                log.Error(ex, "运行应用时发生错误");
            }
        }

        /// <summary>
        /// 关闭方法
        /// </summary>
        public void Close()
        {
            // The explorer is closed before AppSession is cleared and the application is disposed.
            // Each reference is nulled after use, so a repeated Close skips those steps.
            if (__Explorer != null)
            {
                __Explorer.CloseUI();
                __Explorer = null;
            }

            AppSession = null;
            ServerClient = null;
            //关闭应用程序
            if (this.Application != null)
            {
                this.Application.Dispose();
                this.Application = null;
            }
        }
    }
}
