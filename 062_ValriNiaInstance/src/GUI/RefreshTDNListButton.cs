/*
 * A toolbar button that starts a device scan using the scan interface and scan type picked in two
 * combo boxes. Its injected session, server client and language fields are read on every click.
 * The click handler looks up both combo boxes in the session, stops with an error log if either
 * value is missing, and asks the list-view manager to show the device list view. It then posts a
 * "/Actuator/ScanDevice" request on a new thread, and only logs the outcome.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

#endregion

namespace ValriNia.Instance.GUI
{
    /// <summary>
    /// 根据选择的设备类型和设备接口类型将对应的设备列表显示在界面上
    /// </summary>
    [AppSingleton]
    [
        AppUI(Type = typeof(RefreshTDNListButton), Name = "RefreshTDNListButton")
    ]
    public class RefreshTDNListButton : ToolStripButton, IAppUI
    {
        /// <summary>
        ///     日志记录
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        ///     语言资源
        /// </summary>
        [AppResource("Language")] public string Language;

        /// <summary>
        ///     应用会话
        /// </summary>
        [AppResource] public IAppSession AppSession;

        /// <summary>
        ///     服务端客户端
        /// </summary>
        [AppResource] public IEventServerClient ServerClient;

        /// <summary>
        ///     事件屏蔽器
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        ///     必需的设计器变量
        /// </summary>
        private IContainer components = null;

        /// <summary>
        ///     渲染界面
        /// </summary>
        public void RenderUI()
        {
        }

        /// <summary>
        ///     关闭界面
        /// </summary>
        public void CloseUI()
        {
            //释放应用的资源
            AppSession = null;
            // The click handler reads AppSession directly, so a click after this point would fail
            // on the null reference.
            ServerClient = null;
        }

        /// <summary>
        ///     构造函数
        /// </summary>
        public RefreshTDNListButton()
        {
            // Sets image-only display, applies the resource images, and attaches the click handler
            // once per instance.
            InitializeComponent();
        }

        /// <summary>
        ///     RefreshTDNListButton_Click
        ///     连按减少触发次数
        ///     1.先获取列表UI对象
        ///     2.通过协议获取下位机设备列表信息，协议菜单（扫描、重启等各种）,加载进来
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshTDNListButton_Click(object sender, EventArgs e)
        {
            // The flag is true only while this handler is running, so a re-entrant click returns
            // at once.
            if (ShieldEvent) return;

            ShieldEvent = true;
            //获取TSIComboBox
            TSIComboBox TSICBObj = AppSession.GetAppBean("TSIComboBox").GetValue<TSIComboBox>();
            //获取当前选中的扫描接口
            var selectedScanInterface = TSICBObj.SelectedValue as string;

            //如果未能在TSIComboBox上获取到设备接口类型，直接返回
            if (selectedScanInterface == null || selectedScanInterface.Length <= 0)
            {
                log.Error("无法获取当前选中的扫描接口");
                // Every early return must clear the flag, or every later click would be ignored.
                ShieldEvent = false;
                return;
            }

            //获取TSTComboBox
            TSTComboBox TSTCB = AppSession.GetAppBean("TSTComboBox").GetValue<TSTComboBox>();
            //获取当前选中的扫描类型
            var selectedScanType = TSTCB.SelectedValue as string;

            //如果未能在TSTComboBox上获取到设备类型，直接返回
            if (selectedScanType == null || selectedScanType.Length <= 0)
            {
                log.Error("无法获取当前选中的扫描类型");
                ShieldEvent = false;
                return;
            }
			
			//在执行异步任务前还要显示异步任务页面
			ITDNLVManager TDNLVM = AppSession.GetAppBean("TDNLVManager").GetValue<ITDNLVManager>();
			// The view gets its own JObject holding the same two values; the request object below
			// adds ShowUI = true.
			JToken args = new JObject();
			args["ScanType"] = selectedScanType;
			args["ScanInterface"] = selectedScanInterface;
			TDNLVM.ShowTDNLV(args);

            //调用异步请求刷新设备列表
            log.Debug("调用异步任务模块获取设备列表");
            JToken getDeviceListParam = new JObject();
            getDeviceListParam["ScanType"] = selectedScanType;
            getDeviceListParam["ScanInterface"] = selectedScanInterface;
            getDeviceListParam["ShowUI"] = true;
            // The request runs on a new thread so the UI thread is not blocked while it is sent.
            new Thread(() =>
            {
                // The worker thread does not take the UI thread's culture, so it is set from the
                // Language resource; a null or unknown culture name throws here on the worker
                // thread.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Language);
                ServerClient
                    .CreateRequest("/Actuator/ScanDevice", getDeviceListParam)
                    .Success(_ =>
                    {
                        // Success only logs; the returned data is not used by this button.
                        log.Debug("异步任务模块成功获取设备列表");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "异步任务模块未能成功获取设备列表");
                    })
                    .Request();
            }).Start();

            // The flag is cleared once the thread is started, not when the request ends, so
            // another click can start a second scan while the first is still running.
            ShieldEvent = false;
        }

        /// <summary>
        ///     清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base ToolStripButton is disposed whether or not disposing is true.
            base.Dispose(disposing);
        }

        /// <summary>
        ///     设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RefreshTDNListButton));
            this.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this, "$this");
            this.Click += new EventHandler(RefreshTDNListButton_Click);
        }
    }
}
