/*
 * Shows a device's basic information, read from a JToken in Tag, as read-only text boxes, with the
 * run time turned from seconds into days, hours, minutes and seconds. Loading pushes the form onto
 * the GUIStack service and closing pops it, so dialogs and message boxes anchored on the stack's
 * top appear over this form while it is open. The two buttons fetch the configuration and
 * management forms by name from AppSession and pass them the same Tag token.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using NLog;
using ValriNia.Common;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700
{
    [AppUI(Names = new string[] { "CM730InformationForm" }, Types = new Type[] { typeof(CM730InformationForm) })]
    public class CM730InformationForm : Form, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        // Session used to look up other forms by bean name. CloseUI clears it.
        [AppResource]
        public IAppSession AppSession;

        private TextBox runTimeTB;
        private Label runTimeLB;
        private TextBox currentTimeTB;
        private Label currentTimeLB;
        private TextBox softwareBuildTimeTB;
        private Label softwareBuildTimeLB;
        private TextBox softwareVersionTB;
        private Label softwareVersionLB;
        private TextBox serialNumberTB;
        private Label serialNumberLB;
        private TextBox hardwareVersionTB;
        private Label hardwareVersionLB;
        private TextBox deviceTypeTB;
        private Label deviceTypeLB;
        private TextBox deviceNameTB;
        private Label deviceNameLB;
        private Button configButton;
        private Button manageBtn;
        private Panel contentPanel;
        private Panel buttonPanel;
        private IContainer components = null;

        public void RenderUI()
        {
                
        }

        public void CloseUI()
        {
            AppSession = null;
        }

        public CM730InformationForm()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// 秒数 -> 日
        /// </summary>
        private string ConvertSecondsToDay(string secondStr)
        {
            // Empty or missing input yields null, which leaves the box blank. Non-numeric text
            // makes long.Parse throw.
            if (secondStr == null || secondStr.Length < 1) return null;

            long second = long.Parse(secondStr);
            // Example: 90061 seconds gives 1 day, leaving 3661. That gives 1 hour, leaving 61,
            // which gives 1 minute and 1 second, so the result is "1 Day(s) 1 Hour(s) 1 Minute(s)
            // 1 Second(s)".
            long day = (second / 86400);
            second = second - day * 3600 * 24;
            long hour = second / 3600;
            second = second - hour * 3600;
            long minute = second / 60;
            long last_second = second % 60;

            string dayStr = " Day(s) ";
            string hourStr = " Hour(s) ";
            string minuteStr = " Minute(s) ";
            string secondStr_ = " Second(s)";

            // Only the exact culture name zh-CN gets the Chinese unit words, producing "1天1时1分1秒"
            // for the same input. Every other culture gets English.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN")
            {
                dayStr = "天";
                hourStr = "时";
                minuteStr = "分";
                secondStr_ = "秒";
            }

            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(day.ToString());
            builder.Append(dayStr);
            builder.Append(hour.ToString());
            builder.Append(hourStr);
            builder.Append(minute.ToString());
            builder.Append(minuteStr);
            builder.Append(last_second.ToString());
            builder.Append(secondStr_);
            return builder.ToString();
        }

        #region 界面事件(显示，关闭，配置，管理)
        // Reads every field from the Tag token. A missing key shows as an empty box, and nothing
        // is shown if Tag is not a JToken.
        private void Fill()
        {
            JToken basicJson = Tag as JToken;
            if (basicJson != null)
            {
                deviceTypeTB.Text = basicJson.Value<string>("DeviceType");
                deviceNameTB.Text = basicJson.Value<string>("Name");
                hardwareVersionTB.Text = basicJson.Value<string>("HardwareVersion");
                serialNumberTB.Text = basicJson.Value<string>("SerialNumber");
                softwareVersionTB.Text = basicJson.Value<string>("SoftwareVersion");
                softwareBuildTimeTB.Text = basicJson.Value<string>("SoftwareBuildTime");
                currentTimeTB.Text = basicJson.Value<string>("CurrentTime");
                runTimeTB.Text = ConvertSecondsToDay(basicJson.Value<string>("RunTime"));
            }
        }

        // The push must come before any child dialog opens so that GUIStack.Peek returns this
        // form. FormClosing pops it to keep the stack balanced.
        private void CM730InformationForm_Load(object sender, EventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);
            Fill();
        }

        private void CM730InformationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }

        private void configButton_Click(object sender, EventArgs e)
        {
            CM730ConfigurationForm frm = AppSession.GetAppBean("CM730ConfigurationForm").GetValue<ValriNia.P700.CM730ConfigurationForm>();
            // The configuration form gets the same token reference, so changes it makes to Tag are
            // visible here. Its owner is the current top of GUIStack.
            frm.Tag = Tag;
            frm.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
        }

        private void manageBtn_Click(object sender, EventArgs e)
        {
            // The management form also shares Tag but is owned directly by this form.
            CM730ManageForm frm = AppSession.GetAppBean("CM730ManageForm").GetValue<ValriNia.P700.CM730ManageForm>();
            frm.Tag = Tag;
            frm.ShowDialog(this);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CM730InformationForm));
            this.runTimeTB = new TextBox();
            this.runTimeLB = new Label();
            this.currentTimeTB = new TextBox();
            this.currentTimeLB = new Label();
            this.softwareBuildTimeTB = new TextBox();
            this.softwareBuildTimeLB = new Label();
            this.softwareVersionTB = new TextBox();
            this.softwareVersionLB = new Label();
            this.serialNumberTB = new TextBox();
            this.serialNumberLB = new Label();
            this.hardwareVersionTB = new TextBox();
            this.hardwareVersionLB = new Label();
            this.deviceTypeTB = new TextBox();
            this.deviceTypeLB = new Label();
            this.deviceNameTB = new TextBox();
            this.deviceNameLB = new Label();
            this.configButton = new Button();
            this.manageBtn = new Button();
            this.contentPanel = new Panel();
            this.buttonPanel = new Panel();
            this.contentPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // runTimeTB
            // 
            resources.ApplyResources(this.runTimeTB, "runTimeTB");
            this.runTimeTB.Name = "runTimeTB";
            this.runTimeTB.ReadOnly = true;
            // 
            // runTimeLB
            // 
            resources.ApplyResources(this.runTimeLB, "runTimeLB");
            this.runTimeLB.Name = "runTimeLB";
            // 
            // currentTimeTB
            // 
            resources.ApplyResources(this.currentTimeTB, "currentTimeTB");
            this.currentTimeTB.Name = "currentTimeTB";
            this.currentTimeTB.ReadOnly = true;
            // 
            // currentTimeLB
            // 
            resources.ApplyResources(this.currentTimeLB, "currentTimeLB");
            this.currentTimeLB.Name = "currentTimeLB";
            // 
            // softwareBuildTimeTB
            // 
            resources.ApplyResources(this.softwareBuildTimeTB, "softwareBuildTimeTB");
            this.softwareBuildTimeTB.Name = "softwareBuildTimeTB";
            this.softwareBuildTimeTB.ReadOnly = true;
            // 
            // softwareBuildTimeLB
            // 
            resources.ApplyResources(this.softwareBuildTimeLB, "softwareBuildTimeLB");
            this.softwareBuildTimeLB.Name = "softwareBuildTimeLB";
            // 
            // softwareVersionTB
            // 
            resources.ApplyResources(this.softwareVersionTB, "softwareVersionTB");
            this.softwareVersionTB.Name = "softwareVersionTB";
            this.softwareVersionTB.ReadOnly = true;
            // 
            // softwareVersionLB
            // 
            resources.ApplyResources(this.softwareVersionLB, "softwareVersionLB");
            this.softwareVersionLB.Name = "softwareVersionLB";
            // 
            // serialNumberTB
            // 
            resources.ApplyResources(this.serialNumberTB, "serialNumberTB");
            this.serialNumberTB.Name = "serialNumberTB";
            this.serialNumberTB.ReadOnly = true;
            // 
            // serialNumberLB
            // 
            resources.ApplyResources(this.serialNumberLB, "serialNumberLB");
            this.serialNumberLB.Name = "serialNumberLB";
            // 
            // hardwareVersionTB
            // 
            resources.ApplyResources(this.hardwareVersionTB, "hardwareVersionTB");
            this.hardwareVersionTB.Name = "hardwareVersionTB";
            this.hardwareVersionTB.ReadOnly = true;
            // 
            // hardwareVersionLB
            // 
            resources.ApplyResources(this.hardwareVersionLB, "hardwareVersionLB");
            this.hardwareVersionLB.Name = "hardwareVersionLB";
            // 
            // deviceTypeTB
            // 
            resources.ApplyResources(this.deviceTypeTB, "deviceTypeTB");
            this.deviceTypeTB.Name = "deviceTypeTB";
            this.deviceTypeTB.ReadOnly = true;
            // 
            // deviceTypeLB
            // 
            resources.ApplyResources(this.deviceTypeLB, "deviceTypeLB");
            this.deviceTypeLB.Name = "deviceTypeLB";
            // 
            // deviceNameTB
            // 
            resources.ApplyResources(this.deviceNameTB, "deviceNameTB");
            this.deviceNameTB.Name = "deviceNameTB";
            this.deviceNameTB.ReadOnly = true;
            // 
            // deviceNameLB
            // 
            resources.ApplyResources(this.deviceNameLB, "deviceNameLB");
            this.deviceNameLB.Name = "deviceNameLB";
            // 
            // configButton
            // 
            resources.ApplyResources(this.configButton, "configButton");
            this.configButton.Name = "configButton";
            this.configButton.UseVisualStyleBackColor = true;
            this.configButton.Click += new EventHandler(this.configButton_Click);
            // 
            // manageBtn
            // 
            resources.ApplyResources(this.manageBtn, "manageBtn");
            this.manageBtn.Name = "manageBtn";
            this.manageBtn.UseVisualStyleBackColor = true;
            this.manageBtn.Click += new EventHandler(this.manageBtn_Click);
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.BackColor = System.Drawing.SystemColors.Window;
            this.contentPanel.Controls.Add(this.hardwareVersionTB);
            this.contentPanel.Controls.Add(this.deviceNameLB);
            this.contentPanel.Controls.Add(this.deviceNameTB);
            this.contentPanel.Controls.Add(this.deviceTypeLB);
            this.contentPanel.Controls.Add(this.runTimeTB);
            this.contentPanel.Controls.Add(this.deviceTypeTB);
            this.contentPanel.Controls.Add(this.runTimeLB);
            this.contentPanel.Controls.Add(this.hardwareVersionLB);
            this.contentPanel.Controls.Add(this.currentTimeTB);
            this.contentPanel.Controls.Add(this.serialNumberLB);
            this.contentPanel.Controls.Add(this.currentTimeLB);
            this.contentPanel.Controls.Add(this.serialNumberTB);
            this.contentPanel.Controls.Add(this.softwareBuildTimeTB);
            this.contentPanel.Controls.Add(this.softwareVersionLB);
            this.contentPanel.Controls.Add(this.softwareBuildTimeLB);
            this.contentPanel.Controls.Add(this.softwareVersionTB);
            this.contentPanel.Name = "contentPanel";
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.manageBtn);
            this.buttonPanel.Controls.Add(this.configButton);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // CM730InformationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CM730InformationForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.CM730InformationForm_FormClosing);
            this.Load += new EventHandler(this.CM730InformationForm_Load);
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
