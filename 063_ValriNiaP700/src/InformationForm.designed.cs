/*
 * Shows read-only identity and status details for one CM710 device and opens its configuration and
 * management dialogs. The device's JToken arrives in Tag. Load pushes the form onto the GUIStack
 * service and copies string fields into read-only text boxes, turning the RunTime seconds into a
 * days-to-seconds string, and FormClosing pops it again. Both buttons fetch their dialog from
 * AppSession by registered name and pass on this form's own Tag object, so the configuration
 * dialog works on the same JToken instance this form holds.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Text;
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
    /// The registered name is what AppSession.GetAppBean looks this form up by.
    /// </summary>
    [AppUI(
        Names = new string[] { "CM710InformationForm" },
        Types = new Type[] { typeof(CM710InformationForm) })]
    public class CM710InformationForm : Form, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Both button handlers use it to fetch their dialogs; CloseUI clears it.
        [AppResource]
        public IAppSession AppSession;

        private IContainer components = null;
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

        #region 没有实质内容  

        // Does nothing because all filling happens in Load.
        public void RenderUI() { }

        public void CloseUI()
        {
            AppSession = null;
        }

        public CM710InformationForm()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// 运行时间转换（天、时、分、秒）
        /// </summary>
        /// <param name="secondStr">输入值</param>
        /// <returns>转换后的字符串</returns>
        private string ConvertSecondsToDay(string secondStr)
        {
            // A null or empty value returns null, which leaves runTimeTB blank.
            if (secondStr == null || secondStr.Length < 1)
            {
                return null;
            }

            // Text that is not an integer makes Parse throw FormatException; by then Fill has
            // already set every other box.
            Int64 total = Int64.Parse(secondStr);
            Int64 day;
            Int64 hour;
            Int64 min;
            Int64 sec;

            // For example, 93784 gives 1 day with 7384 left, then 2 hours with 184 left, then 3
            // minutes and 4 seconds.
            day = total / (3600 * 24);              // 算出天
            total -= day * 3600 * 24;
            hour = total / 3600;                    // 算出时
            total -= hour * 3600;
            min = total / 60;                       // 算出分
            sec = total % 60;                       // 算出秒

            string day_unit = " Day(s) ";
            string hour_unit = " Hour(s) ";
            string min_unit = " Minute(s) ";
            string sec_unit = " Second(s)";

            // This is an exact name match, so any other culture, including other Chinese ones,
            // gets the English units.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "zh-CN")
            {
                day_unit = "天";
                hour_unit = "时";
                min_unit = "分";
                sec_unit = "秒";
            }

            // The 93784 example becomes "1 Day(s) 2 Hour(s) 3 Minute(s) 4 Second(s)", or
            // "1天2时3分4秒" under zh-CN.
            StringBuilder dateStr = new StringBuilder();
            dateStr.Append(day.ToString());
            dateStr.Append(day_unit);
            dateStr.Append(hour.ToString());
            dateStr.Append(hour_unit);
            dateStr.Append(min.ToString());
            dateStr.Append(min_unit);
            dateStr.Append(sec.ToString());
            dateStr.Append(sec_unit);

            return dateStr.ToString();
        }

        /// <summary>
        /// 填满字段（加载窗体时使用）
        /// </summary>
        private void Fill()
        {
            JToken tokens = Tag as JToken;            // Tag成员变量用于传递数据

            if (tokens != null)
            {
                deviceTypeTB.Text = tokens.Value<string>("DeviceType");
                deviceNameTB.Text = tokens.Value<string>("Name");
                hardwareVersionTB.Text = tokens.Value<string>("HardwareVersion");
                serialNumberTB.Text = tokens.Value<string>("SerialNumber");
                softwareVersionTB.Text = tokens.Value<string>("SoftwareVersion");
                softwareBuildTimeTB.Text = tokens.Value<string>("SoftwareBuildTime");
                currentTimeTB.Text = tokens.Value<string>("CurrentTime");

                // RunTime is handled last because its conversion is the step that can throw.
                runTimeTB.Text = ConvertSecondsToDay(tokens.Value<string>("RunTime"));
            }
        }

        private void CM710InformationForm_Load(object sender, EventArgs e)
        {
            // Pushed first so that configButton_Click's Peek normally finds this form.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);

            Fill();
        }

        private void CM710InformationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }

        /// <summary>
        /// "Configuration"按钮-点击事件 （配置界面）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configButton_Click(object sender, EventArgs e)
        {
            // The dialog is given this form's Tag instance, not a copy, and is owned by the top of
            // the GUI stack, which is normally this form.
            CM710ConfigurationForm configForm = AppSession.GetAppBean("CM710ConfigurationForm").GetValue<CM710ConfigurationForm>();
            configForm.Tag = Tag;
            configForm.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
        }

        /// <summary>
        /// “升级” 按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void manageBtn_Click(object sender, EventArgs e)
        {
            // Unlike the configuration dialog, this one is owned by this form directly rather than
            // by the top of the GUI stack.
            CM710ManageForm manageForm = AppSession.GetAppBean("CM710ManageForm").GetValue<CM710ManageForm>();
            manageForm.Tag = Tag;
            manageForm.ShowDialog(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        // contentPanel takes the eight label/text-box pairs and buttonPanel the two buttons.
        // Positions and texts come from resources, so layout stays suspended until all controls
        // are added.
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CM710InformationForm));
            runTimeTB = new TextBox();
            runTimeLB = new Label();
            currentTimeTB = new TextBox();
            currentTimeLB = new Label();
            softwareBuildTimeTB = new TextBox();
            softwareBuildTimeLB = new Label();
            softwareVersionTB = new TextBox();
            softwareVersionLB = new Label();
            serialNumberTB = new TextBox();
            serialNumberLB = new Label();
            hardwareVersionTB = new TextBox();
            hardwareVersionLB = new Label();
            deviceTypeTB = new TextBox();
            deviceTypeLB = new Label();
            deviceNameTB = new TextBox();
            deviceNameLB = new Label();
            configButton = new Button();
            manageBtn = new Button();
            contentPanel = new Panel();
            buttonPanel = new Panel();
            contentPanel.SuspendLayout();
            buttonPanel.SuspendLayout();
            SuspendLayout();
            // 
            // runTimeTB
            // 
            resources.ApplyResources(runTimeTB, "runTimeTB");
            runTimeTB.Name = "runTimeTB";
            runTimeTB.ReadOnly = true;
            // 
            // runTimeLB
            // 
            resources.ApplyResources(runTimeLB, "runTimeLB");
            runTimeLB.Name = "runTimeLB";
            // 
            // currentTimeTB
            // 
            resources.ApplyResources(currentTimeTB, "currentTimeTB");
            currentTimeTB.Name = "currentTimeTB";
            currentTimeTB.ReadOnly = true;
            // 
            // currentTimeLB
            // 
            resources.ApplyResources(currentTimeLB, "currentTimeLB");
            currentTimeLB.Name = "currentTimeLB";
            // 
            // softwareBuildTimeTB
            // 
            resources.ApplyResources(softwareBuildTimeTB, "softwareBuildTimeTB");
            softwareBuildTimeTB.Name = "softwareBuildTimeTB";
            softwareBuildTimeTB.ReadOnly = true;
            // 
            // softwareBuildTimeLB
            // 
            resources.ApplyResources(softwareBuildTimeLB, "softwareBuildTimeLB");
            softwareBuildTimeLB.Name = "softwareBuildTimeLB";
            // 
            // softwareVersionTB
            // 
            resources.ApplyResources(softwareVersionTB, "softwareVersionTB");
            softwareVersionTB.Name = "softwareVersionTB";
            softwareVersionTB.ReadOnly = true;
            // 
            // softwareVersionLB
            // 
            resources.ApplyResources(softwareVersionLB, "softwareVersionLB");
            softwareVersionLB.Name = "softwareVersionLB";
            // 
            // serialNumberTB
            // 
            resources.ApplyResources(serialNumberTB, "serialNumberTB");
            serialNumberTB.Name = "serialNumberTB";
            serialNumberTB.ReadOnly = true;
            // 
            // serialNumberLB
            // 
            resources.ApplyResources(serialNumberLB, "serialNumberLB");
            serialNumberLB.Name = "serialNumberLB";
            // 
            // hardwareVersionTB
            // 
            resources.ApplyResources(hardwareVersionTB, "hardwareVersionTB");
            hardwareVersionTB.Name = "hardwareVersionTB";
            hardwareVersionTB.ReadOnly = true;
            // 
            // hardwareVersionLB
            // 
            resources.ApplyResources(hardwareVersionLB, "hardwareVersionLB");
            hardwareVersionLB.Name = "hardwareVersionLB";
            // 
            // deviceTypeTB
            // 
            resources.ApplyResources(deviceTypeTB, "deviceTypeTB");
            deviceTypeTB.Name = "deviceTypeTB";
            deviceTypeTB.ReadOnly = true;
            // 
            // deviceTypeLB
            // 
            resources.ApplyResources(deviceTypeLB, "deviceTypeLB");
            deviceTypeLB.Name = "deviceTypeLB";
            // 
            // deviceNameTB
            // 
            resources.ApplyResources(deviceNameTB, "deviceNameTB");
            deviceNameTB.Name = "deviceNameTB";
            deviceNameTB.ReadOnly = true;
            // 
            // deviceNameLB
            // 
            resources.ApplyResources(deviceNameLB, "deviceNameLB");
            deviceNameLB.Name = "deviceNameLB";
            // 
            // configButton
            // 
            resources.ApplyResources(configButton, "configButton");
            configButton.Name = "configButton";
            configButton.UseVisualStyleBackColor = true;
            configButton.Click += new EventHandler(configButton_Click);
            // 
            // manageBtn
            // 
            resources.ApplyResources(manageBtn, "manageBtn");
            manageBtn.Name = "manageBtn";
            manageBtn.UseVisualStyleBackColor = true;
            manageBtn.Click += new EventHandler(manageBtn_Click);
            // 
            // contentPanel
            // 
            resources.ApplyResources(contentPanel, "contentPanel");
            contentPanel.BackColor = SystemColors.Window;
            contentPanel.Controls.Add(hardwareVersionTB);
            contentPanel.Controls.Add(deviceNameLB);
            contentPanel.Controls.Add(deviceNameTB);
            contentPanel.Controls.Add(deviceTypeLB);
            contentPanel.Controls.Add(runTimeTB);
            contentPanel.Controls.Add(deviceTypeTB);
            contentPanel.Controls.Add(runTimeLB);
            contentPanel.Controls.Add(hardwareVersionLB);
            contentPanel.Controls.Add(currentTimeTB);
            contentPanel.Controls.Add(serialNumberLB);
            contentPanel.Controls.Add(currentTimeLB);
            contentPanel.Controls.Add(serialNumberTB);
            contentPanel.Controls.Add(softwareBuildTimeTB);
            contentPanel.Controls.Add(softwareVersionLB);
            contentPanel.Controls.Add(softwareBuildTimeLB);
            contentPanel.Controls.Add(softwareVersionTB);
            contentPanel.Name = "contentPanel";
            // 
            // buttonPanel
            // 
            resources.ApplyResources(buttonPanel, "buttonPanel");
            buttonPanel.Controls.Add(manageBtn);
            buttonPanel.Controls.Add(configButton);
            buttonPanel.Name = "buttonPanel";
            // 
            // CM710InformationForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(contentPanel);
            Controls.Add(buttonPanel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CM710InformationForm";
            ShowInTaskbar = false;
            FormClosing += new FormClosingEventHandler(CM710InformationForm_FormClosing);
            Load += new EventHandler(CM710InformationForm_Load);
            contentPanel.ResumeLayout(false);
            contentPanel.PerformLayout();
            buttonPanel.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
