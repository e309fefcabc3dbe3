/*
 * Edits the I/O layout of five slots, LOC_0 to LOC_4, for a device whose JSON description sits in
 * the form's Tag. RenderUI must run after Tag and the five injected IOPanels are set. It matches
 * each slot to an entry in the Tag's LOCList and shows it in one panel placed on the matching tab
 * page. The scan button asks the event bus for the live module layout on a worker thread, fills
 * each grid row's container Second and then runs Compare on the UI thread. The save button builds
 * a new LOCList from each row's DisplayMember on a copy of the Tag and sends it on a worker
 * thread.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    [AppUI(Names = new string[] { nameof(IOConfigurationForm) }, Types = new Type[] { typeof(IOConfigurationForm) })]
    public class IOConfigurationForm : Form, IAppUI,ISytavikEditingForm
    {
        /// <summary>
        /// 输出日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private bool ShieldEvent;

        #region 只读

        /// <summary>
        /// 只读
        /// </summary>
        private bool __ReadOnly = false;

        /// <summary>
        /// 只读
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get
            {
                return __ReadOnly;
            }
            set
            {
                this.__ReadOnly = value;
            }
        }

        #endregion

        #region 应用资源

        /// <summary>
        /// 应用程序会话
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// 事件总线客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// IO配置面板0
        /// </summary>
        [AppResource]
        public IOPanel IOPanel0;

        /// <summary>
        /// IO配置面板1
        /// </summary>
        [AppResource]
        public IOPanel IOPanel1;

        /// <summary>
        /// IO配置面板2
        /// </summary>
        [AppResource]
        public IOPanel IOPanel2;

        /// <summary>
        /// IO配置面板3
        /// </summary>
        [AppResource]
        public IOPanel IOPanel3;

        /// <summary>
        /// IO配置面板4
        /// </summary>
        [AppResource]
        public IOPanel IOPanel4;

        /// <summary>
        /// IO配置面板集合
        /// </summary>
        private List<IOPanel> iOPanels;

        /// <summary>
        /// 标签页集合
        /// </summary>
        private List<TabPage> tabPages;

        #endregion

        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
            // Both lists pair index i with slot LOC_i, and the scan and save handlers rely on that
            // pairing, so tab and panel order must stay in step.
            tabPages = null;
            iOPanels = null;

            tabPages = new List<TabPage>() { tab_loc0, tab_loc1, tab_loc2, tab_loc3, tab_loc4 };
            iOPanels = new List<IOPanel>() { IOPanel0, IOPanel1, IOPanel2, IOPanel3, IOPanel4 };

            //绘制组态下可选设备
            JToken deviceJToken = this.Tag as JToken;
            // Tag must already hold the device JToken here. A missing LOCList key yields null, and
            // each panel is then rendered with no slot data.
            JArray locListJarray = deviceJToken.Value<JArray>("LOCList");
            // For each slot, the first LOCList entry whose LOCTypeName is "LOC_i" or "LOCi" wins;
            // for i = 2, an entry named "LOC2" matches, and any later duplicate is ignored because
            // of the break.
            for (int i = 0; i < 5; i++)
            {
                JToken locJToken = null;
                if (locListJarray != null && locListJarray.Count > 0)
                {
                    foreach (JToken jToken in locListJarray)
                    {
                        string locTypeName = jToken.Value<string>("LOCTypeName");
                        if (!string.IsNullOrEmpty(locTypeName))
                        {
                            if (locTypeName == string.Format("LOC_{0}", i) || locTypeName == string.Format("LOC{0}", i))
                            {
                                locJToken = jToken;
                                break;
                            }
                        }
                    }
                }

                // The form's ReadOnly is copied into each panel once, before it renders; changing
                // ReadOnly later does not reach panels already drawn. The second argument is false
                // only for slot 0.
                iOPanels[i].ReadOnly = this.ReadOnly;
                iOPanels[i].RenderUI(locJToken, i != 0);
            }

            // Panels are docked and added to their tab pages only after all five have been
            // rendered.
            for (int i = 0; i < 5; i++)
            {
                iOPanels[i].Dock = DockStyle.Fill;
                tabPages[i].Controls.Add(iOPanels[i]);
            }
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            // The scan and save handlers both call ServerClient, so they depend on it still being
            // set when they run.
            AppSession = null;
            ServerClient = null;
        }

        /// <summary>
        /// 初始化实例
        /// </summary>
        public IOConfigurationForm()
        {
            // saveBtn_Click checks ShieldEvent, so a click raised while InitializeComponent wires
            // the controls does nothing.
            ShieldEvent = true;
            InitializeComponent();
            ShieldEvent = false;
        }

        /// <summary>
        /// 当窗体载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IOConfigurationForm_Load(object sender, EventArgs e)
        {
            // On load the form pushes itself onto the application's GUIStack service.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);
        }

        /// <summary>
        /// 当扫描IO按钮单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scanIOBtn_Click(object sender, EventArgs e)
        {
            // Nothing happens unless Tag holds a JToken; its NetworkCardId and IPAddress address
            // the GetIO request.
            JToken deviceJToken = this.Tag as JToken;
            if (deviceJToken != null)
            {
                string networkCardId = deviceJToken.Value<string>("NetworkCardId");
                string ipAddress = deviceJToken.Value<string>("IPAddress");

                log.Debug("调用远程任务模块获取设备");
                JArray IOJarray = null;
                JToken getIOParam = new JObject();
                getIOParam["NetworkCardId"] = networkCardId;
                getIOParam["IPAddress"] = ipAddress;
                // IOJarray is read right after Request() returns, so it holds data only if the
                // Success callback has already stored it. An empty or non-array reply leaves it
                // null, and no panel changes.
                new Thread(() =>
                {
                    ServerClient.CreateRequest("/Remoter/CI510/GetIO", getIOParam).Success(iOObject =>
                    {
                        log.Debug("远程任务模块成功IO组态信息");
                        JArray iOJarray = iOObject as JArray;
                        if (iOJarray != null && iOJarray.Count > 0)
                        {
                            IOJarray = iOJarray;
                        }

                    }).Error(ex =>
                    {
                        log.Error(ex, "远程任务模块未能成功IO组态信息");
                    }).Request();

                    if (IOJarray != null)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            IOPanel iOPanel = iOPanels[i];
                            // Every row's Second is cleared first, so a module that is missing
                            // from the scan shows as empty instead of keeping an older result.
                            foreach (DataGridViewRow row in iOPanel.dataGridView1.Rows)
                            {
                                ChannelGroupContainer channelGroupContainer = row.Tag as ChannelGroupContainer;
                                channelGroupContainer.Second = null;
                            }

                            JToken locJToken = null;

                            foreach (JToken jToken in IOJarray)
                            {
                                string locTypeName = jToken.Value<string>("LOCTypeName");
                                // Slots use the same "LOC_i" or "LOCi" matching rule as RenderUI.
                                if (locTypeName == string.Format("LOC_{0}", i) || locTypeName == string.Format("LOC{0}", i))
                                {
                                    locJToken = jToken;
                                    break;
                                }
                            }

                            if (locJToken != null)
                            {
                                JArray moduleListJarray = locJToken["ModuleList"] as JArray;
                                if (moduleListJarray != null && moduleListJarray.Count > 0)
                                {
                                    foreach (JToken jToken in moduleListJarray)
                                    {
                                        int orderNumber = jToken.Value<int>("OrderNumber");
                                        // OrderNumber is used as a grid row index: OrderNumber 3
                                        // fills the container of row 3. Negative numbers are
                                        // skipped.
                                        if (orderNumber >= 0)
                                        {
                                            DataGridViewRow row = iOPanel.dataGridView1.Rows[orderNumber];
                                            ChannelGroupContainer channelGroupContainer = row.Tag as ChannelGroupContainer;
                                            channelGroupContainer.Second = jToken;
                                        }
                                    }
                                }
                            }
                            // Compare works on the grid, so it is marshalled to the UI thread;
                            // Invoke blocks the worker until it finishes, once for each slot.
                            Invoke(new MethodInvoker(() =>
                            {
                                iOPanel.Compare();
                            }));
                        }
                    }
                }).Start();
            }
        }

        /// <summary>
        /// 当复位按钮单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            // Closes the form without sending anything and without restoring the panels.
            this.Close();
        }

        /// <summary>
        /// 当保存按钮单击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            // The guard ignores clicks during construction and while this body runs. The body
            // returns as soon as the worker starts, so the guard is released before the request
            // completes.
            if (ShieldEvent == false)
            {
                ShieldEvent = true;
                // Working on a DeepClone leaves the Tag itself unchanged by a save. The LOCList in
                // the copy is created if absent and then emptied, so the request carries only the
                // slots rebuilt below.
                JToken deviceJToken = (this.Tag as JToken).DeepClone();
                JArray locListJarray = deviceJToken["LOCList"] as JArray;
                if (locListJarray == null)
                {
                    locListJarray = new JArray();
                    deviceJToken["LOCList"] = locListJarray;
                }
                locListJarray.Clear();
                for (int i = 0; i < 5; i++)
                {
                    // Every slot written uses the underscore name "LOC_i" and OrderNumber i,
                    // whichever name form the scan or Tag used. It starts with zero counts and
                    // fixed LOCType and Protocol values.
                    JToken jToken = new JObject();
                    jToken["LOCType"] = "80";
                    jToken["LOCTypeName"] = string.Format("LOC_{0}", i);
                    jToken["Protocol"] = "TRUBUS";
                    jToken["DOCount"] = 0;
                    jToken["DICount"] = 0;
                    jToken["AOCount"] = 0;
                    jToken["AICount"] = 0;
                    jToken["OrderNumber"] = i;
                    JArray modulelist = new JArray();

                    IOPanel panel = iOPanels[i];
                    //计数
                    foreach (DataGridViewRow row in panel.dataGridView1.Rows)
                    {
                        // Only rows whose container has a non-null DisplayMember contribute a
                        // module to the slot.
                        ChannelGroupContainer channelGroupContainer = row.Tag as ChannelGroupContainer;
                        JToken moduleJToken = channelGroupContainer.DisplayMember;
                        if (moduleJToken != null)
                        {
                            modulelist.Add(moduleJToken);
                        }
                    }

                    // A slot with no modules is left out of LOCList entirely. Each count is read
                    // back and increased per module: two modules with DICount 8 and 16 give a slot
                    // DICount of 24.
                    if (modulelist.Count > 0)
                    {
                        foreach (JToken jToken1 in modulelist)
                        {
                            int DOCount = jToken.Value<int>("DOCount");
                            int DICount = jToken.Value<int>("DICount");
                            int AOCount = jToken.Value<int>("AOCount");
                            int AICount = jToken.Value<int>("AICount");

                            jToken["DOCount"] = DOCount + jToken1.Value<int>("DOCount");
                            jToken["DICount"] = DICount + jToken1.Value<int>("DICount");
                            jToken["AOCount"] = AOCount + jToken1.Value<int>("AOCount");
                            jToken["AICount"] = AICount + jToken1.Value<int>("AICount");
                        }

                        jToken["ModuleList"] = modulelist;

                        locListJarray.Add(jToken);
                    }
                }


                log.Debug("调用远程任务模块修改CI510的IO配置");
                new Thread(() =>
                {
                    // The worker thread's UI culture is set from the application's Language
                    // service before the UpdateIO request is made. Success and failure are only
                    // logged; the form shows nothing.
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    ServerClient.CreateRequest("/Remoter/UpdateIO", deviceJToken).Success(_ =>
                    {
                        log.Debug("远程任务模块成功修改CI510的IO配置");
                    }).Error(ex =>
                    {
                        log.Error(ex, "远程任务模块未能成功修改CI510的IO配置");
                    }).Request();
                }).Start();

                ShieldEvent = false;
            }
        }

        public void OnChanged()
        {
            // Any edit reported through OnChanged enables the save button.
            this.saveBtn.Enabled = true;
        }

        #region 窗体设计器生成的代码

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Each control takes its layout and text from the form's resources; the buttons and the
        // Load handler are wired here.
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(IOConfigurationForm));
            this.buttonPanel = new Panel();
            this.resetBtn = new Button();
            this.saveBtn = new Button();
            this.scanIOBtn = new Button();
            this.TabControl = new TabControl();
            this.tab_loc0 = new TabPage();
            this.tab_loc1 = new TabPage();
            this.tab_loc2 = new TabPage();
            this.tab_loc3 = new TabPage();
            this.tab_loc4 = new TabPage();
            this.buttonPanel.SuspendLayout();
            this.TabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.BackColor = SystemColors.Window;
            this.buttonPanel.Controls.Add(this.resetBtn);
            this.buttonPanel.Controls.Add(this.saveBtn);
            this.buttonPanel.Controls.Add(this.scanIOBtn);
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Name = "buttonPanel";
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new EventHandler(this.resetBtn_Click);
            // 
            // saveBtn
            // 
            resources.ApplyResources(this.saveBtn, "saveBtn");
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new EventHandler(this.saveBtn_Click);
            // 
            // scanIOBtn
            // 
            resources.ApplyResources(this.scanIOBtn, "scanIOBtn");
            this.scanIOBtn.Name = "scanIOBtn";
            this.scanIOBtn.UseVisualStyleBackColor = true;
            this.scanIOBtn.Click += new EventHandler(this.scanIOBtn_Click);
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.tab_loc0);
            this.TabControl.Controls.Add(this.tab_loc1);
            this.TabControl.Controls.Add(this.tab_loc2);
            this.TabControl.Controls.Add(this.tab_loc3);
            this.TabControl.Controls.Add(this.tab_loc4);
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            // 
            // tab_loc0
            // 
            resources.ApplyResources(this.tab_loc0, "tab_loc0");
            this.tab_loc0.Name = "tab_loc0";
            this.tab_loc0.UseVisualStyleBackColor = true;
            // 
            // tab_loc1
            // 
            resources.ApplyResources(this.tab_loc1, "tab_loc1");
            this.tab_loc1.Name = "tab_loc1";
            this.tab_loc1.UseVisualStyleBackColor = true;
            // 
            // tab_loc2
            // 
            resources.ApplyResources(this.tab_loc2, "tab_loc2");
            this.tab_loc2.Name = "tab_loc2";
            this.tab_loc2.UseVisualStyleBackColor = true;
            // 
            // tab_loc3
            // 
            resources.ApplyResources(this.tab_loc3, "tab_loc3");
            this.tab_loc3.Name = "tab_loc3";
            this.tab_loc3.UseVisualStyleBackColor = true;
            // 
            // tab_loc4
            // 
            resources.ApplyResources(this.tab_loc4, "tab_loc4");
            this.tab_loc4.Name = "tab_loc4";
            this.tab_loc4.UseVisualStyleBackColor = true;
            // 
            // IOConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.TabControl);
            this.Controls.Add(this.buttonPanel);
            this.Name = "IOConfigurationForm";
            this.Load += new EventHandler(this.IOConfigurationForm_Load);
            this.buttonPanel.ResumeLayout(false);
            this.TabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        // These controls are created in InitializeComponent. The tab pages tab_loc0 to tab_loc4
        // host the panels for slots 0 to 4 in that order.
        private Panel buttonPanel;
        private Button resetBtn;
        private Button saveBtn;
        private Button scanIOBtn;
        private TabControl TabControl;
        private TabPage tab_loc0;
        private TabPage tab_loc1;
        private TabPage tab_loc2;
        private TabPage tab_loc3;
        private TabPage tab_loc4;

        #endregion
    }
}
