/*
 * Shows one CM710 device's Ethernet, COM and redundancy settings in a modal dialog and sends them
 * to a remote task module. The caller puts the device JToken in Tag before showing the form. Load
 * pushes the form onto the GUIStack service and hands the ETHList and COMList arrays to the two
 * group panels, and FormClosing pops it again, so each push is paired with one pop. On save, the
 * Ethernet panel is checked, the redundancy flag is written back into that same JToken, and a
 * worker thread posts it. A successful reply ends the dialog; a failed one is only logged and
 * leaves it open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using ValriNia.Common;

namespace ValriNia.P700
{
    /// <summary>
    /// Registered under the name that CM710InformationForm passes to GetAppBean to obtain this
    /// dialog.
    /// </summary>
    [AppUI(
        Names = new string[] { "CM710ConfigurationForm" }, 
        Types = new Type[] { typeof(CM710ConfigurationForm) })]
    public class CM710ConfigurationForm : Form, ISytavikEditingForm
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Only the worker thread started in saveBtn_Click reads this, so it has to be set before
        // Save is clicked.
        [AppResource]
        public IEventServerClient ServerClient;                                                 // 数据访问对象， 与远程任务模块进行通信
        private IContainer components = null;

        private Panel buttonPanel;
        private Button saveBtn;
        private Button resetBtn;
        private FlowLayoutPanel contentFLP;
        private GroupBox ethGB;
        private CM710ETHGroupPanel ethGroupPanel;
        private GroupBox comGB;
        private CM710COMGroupPanel comGroupPanel;
        private Panel contentPanel;
        private GroupBox redundanceGB;
        private CheckBox redundanceCBB;
        // Setting this only swaps the field that Load and Check use; the control that
        // InitializeComponent placed inside ethGB stays where it is.
        public CM710ETHGroupPanel ETHGroupPanel
        {
            get
            {
                return ethGroupPanel;
            }
            set
            {
                ethGroupPanel = value;
            }
        }

        // This is the only code in this form that touches saveBtn.Enabled.
        public void OnChanged()
        {
            saveBtn.Enabled = true;
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public CM710ConfigurationForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 保存窗体时，检查数据
        /// </summary>
        /// <returns></returns>
        private JToken Check()
        {
            JToken jtoken = null;
            bool check = true;

            // Only the Ethernet panel decides whether saving goes ahead; a false result returns
            // null and saveBtn_Click then does nothing.
            check = ethGroupPanel.Check();

            if (check)
            {
                // Writes into the Tag object itself, so the caller's JToken (CM710InformationForm
                // hands over its own Tag) gets the new Redundance value as soon as the check
                // passes.
                jtoken = Tag as JToken;
                jtoken["Redundance"] = redundanceCBB.Checked;
            }

            return jtoken;
        }

        /// <summary>
        /// 窗体加载时的操作函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CM710ConfigurationForm_Load(object sender, EventArgs e)
        {
            // Pushed here and popped in FormClosing, so while the dialog is open it is the top of
            // the GUI stack.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);

            JToken jtoken = Tag as JToken;

            if (jtoken != null)
            {
                // 将对应的接口配置
                JArray ethList = jtoken["ETHList"] as JArray;
                // An empty or missing list leaves that panel's Tag unset and Fill uncalled.
                if (ethList != null && ethList.Count > 0)
                {
                    ethGroupPanel.Tag = ethList;
                    ethGroupPanel.Fill();
                }

                JArray comList = jtoken["COMList"] as JArray;

                if (comList != null && comList.Count > 0)
                {
                    comGroupPanel.Tag = comList;
                    comGroupPanel.Fill();
                }

                redundanceCBB.Checked = jtoken.Value<bool>("Redundance");
            }
        }

        /// <summary>
        /// 窗体关闭前，若未点击保存，丢弃修改的内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CM710ConfigurationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every way the dialog ends: the reset button, the window's close box, and the
            // DialogResult set after a successful save.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }

        /// <summary>
        /// 保存窗体，将窗体的数据发送调用对应的远程任务模块，执行保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            JToken deviceJToken = Check();                                      // 检查参数是否合理（格式） （对为空的情况没有作出处理）

            if (deviceJToken != null)
            {
                log.Debug("调用远程任务模块保存设备配置");
                // 开启另外一个线程操作（复制当前线程的语言配置对象）
                new System.Threading.Thread(() =>
                {
                    // The Language service string must be a name CultureInfo accepts, such as
                    // "zh-CN"; resource lookups on this thread then follow the application's
                    // language.
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));

                    // 发送配置到模块上
                    ServerClient.CreateRequest("/Remote/CM710/UpdateDevice", deviceJToken)
                        .Success((_) =>
                        {
                            log.Debug("远程任务模块成功保存设备配置");
                            // 成功后关闭窗体: the modal form ends by its result (what Close does to a
                            // modal form): under Mono a Close is lost while the task's modal page
                            // disables it.
                            Invoke(new MethodInvoker(() =>
                            {
                                // Invoke is needed because this callback is not on the UI thread,
                                // and DialogResult must be set on the thread that owns the form.
                                DialogResult = DialogResult.Cancel;
                            }));
                        })
                        .Error((ex) =>
                        {
                            // Nothing closes or resets the form on failure, so the user can press
                            // Save again.
                            log.Error(ex, "远程任务模块未能成功保存设备配置");
                        })
                        .Request();
                }).Start();
            }
        }
        private void resetBtn_Click(object sender, EventArgs e)
        {
            // Closes without sending anything. Because Redundance is only written into Tag by
            // Check, closing here leaves that key as it was.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        // The layout is contentPanel holding contentFLP and buttonPanel, with contentFLP stacking
        // the Ethernet, COM and redundancy group boxes in that order. Sizes, positions and texts
        // come from the form's resources, so layout stays suspended until every control is added.
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CM710ConfigurationForm));
            buttonPanel = new Panel();
            saveBtn = new Button();
            resetBtn = new Button();
            contentFLP = new FlowLayoutPanel();
            ethGB = new GroupBox();
            ethGroupPanel = new CM710ETHGroupPanel();
            comGB = new GroupBox();
            comGroupPanel = new CM710COMGroupPanel();
            contentPanel = new Panel();
            redundanceCBB = new CheckBox();
            redundanceGB = new GroupBox();
            buttonPanel.SuspendLayout();
            contentFLP.SuspendLayout();
            ethGB.SuspendLayout();
            comGB.SuspendLayout();
            contentPanel.SuspendLayout();
            redundanceGB.SuspendLayout();
            SuspendLayout();
            // 
            // buttonPanel
            // 
            buttonPanel.BackColor = SystemColors.Window;
            buttonPanel.Controls.Add(saveBtn);
            buttonPanel.Controls.Add(resetBtn);
            resources.ApplyResources(buttonPanel, "buttonPanel");
            buttonPanel.Name = "buttonPanel";
            // 
            // saveBtn
            // 
            resources.ApplyResources(saveBtn, "saveBtn");
            saveBtn.Name = "saveBtn";
            saveBtn.UseVisualStyleBackColor = true;
            saveBtn.Click += new EventHandler(saveBtn_Click);
            // 
            // resetBtn
            // 
            resources.ApplyResources(resetBtn, "resetBtn");
            resetBtn.Name = "resetBtn";
            resetBtn.UseVisualStyleBackColor = true;
            resetBtn.Click += new EventHandler(resetBtn_Click);
            // 
            // contentFLP
            // 
            resources.ApplyResources(contentFLP, "contentFLP");
            contentFLP.Controls.Add(ethGB);
            contentFLP.Controls.Add(comGB);
            contentFLP.Controls.Add(redundanceGB);
            contentFLP.Name = "contentFLP";
            // 
            // ethGB
            // 
            ethGB.Controls.Add(ethGroupPanel);
            resources.ApplyResources(ethGB, "ethGB");
            ethGB.Name = "ethGB";
            ethGB.TabStop = false;
            // 
            // ethGroupPanel
            // 
            resources.ApplyResources(ethGroupPanel, "ethGroupPanel");
            ethGroupPanel.Name = "ethGroupPanel";
            // 
            // comGB
            // 
            comGB.Controls.Add(comGroupPanel);
            resources.ApplyResources(comGB, "comGB");
            comGB.Name = "comGB";
            comGB.TabStop = false;
            // 
            // comGroupPanel
            // 
            resources.ApplyResources(comGroupPanel, "comGroupPanel");
            comGroupPanel.Name = "comGroupPanel";
            // 
            // contentPanel
            // 
            contentPanel.Controls.Add(contentFLP);
            contentPanel.Controls.Add(buttonPanel);
            resources.ApplyResources(contentPanel, "contentPanel");
            contentPanel.Name = "contentPanel";
            // 
            // redundanceCBB
            // 
            resources.ApplyResources(redundanceCBB, "redundanceCBB");
            redundanceCBB.Name = "redundanceCBB";
            redundanceCBB.UseVisualStyleBackColor = true;
            // 
            // redundanceGB
            // 
            redundanceGB.Controls.Add(redundanceCBB);
            resources.ApplyResources(redundanceGB, "redundanceGB");
            redundanceGB.Name = "redundanceGB";
            redundanceGB.TabStop = false;
            // 
            // CM710ConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(contentPanel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CM710ConfigurationForm";
            ShowInTaskbar = false;
            FormClosing += new FormClosingEventHandler(CM710ConfigurationForm_FormClosing);
            Load += new EventHandler(CM710ConfigurationForm_Load);
            buttonPanel.ResumeLayout(false);
            contentFLP.ResumeLayout(false);
            ethGB.ResumeLayout(false);
            comGB.ResumeLayout(false);
            contentPanel.ResumeLayout(false);
            redundanceGB.ResumeLayout(false);
            redundanceGB.PerformLayout();
            ResumeLayout(false);

        }
    }
}
