using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Simulation.GUI {
    /// <summary>
    /// 仿真器界面
    /// </summary>
    [AppUIAttribute(Name = "TSPageControl", Type = typeof(TSPageControl))]
    public partial class TSPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser {

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 语言辅助器
        /// </summary>
        [AppResourceAttribute("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        
        /// <summary>
        /// GUi堆栈
        /// </summary>
        [AppResourceAttribute("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// 名字标签
        /// </summary>
        private Label nameLB;

        /// <summary>
        /// 名字文本动
        /// </summary>
        private TextBox nameTB;

        /// <summary>
        /// 类别标签
        /// </summary>
        private Label categoryLB;

        /// <summary>
        /// 类别文本框
        /// </summary>
        private TextBox categoryTB;

        /// <summary>
        /// 描述标签
        /// </summary>
        private Label descLB;

        /// <summary>
        /// 描述富文本框
        /// </summary>
        private RichTextBox descRTB;

        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI() {
            //渲染
            JToken jobject = Tag as JToken;
            if (jobject != null) {
                string name = jobject.Value<string>("Name");
                string category = jobject.Value<string>("Category");
                string description = jobject.Value<string>("Description");
                nameTB.Text = name;
                categoryTB.Text = category;
                descRTB.Text = description;
            }
        }

        // *********************************************
        // 用于共性数据输入界面

        /// <summary>
        /// 构造函数
        /// </summary>
        public TSPageControl() {
            InitializeComponent();
        }

        /// <summary>
        /// 检查输入是否正确
        /// </summary>
        /// <returns></returns>
        public JToken Check() {
            log.Debug("检查用户的输入是否正确...");
            JToken result = null;
            string tipFailureStr = LanguageHelper.Translate("${Simulation.MessageType.Error}");
            string tipNameNullStr = LanguageHelper.Translate("${Simulator.GUI.NameNULL}");
            string tipCategoryNullStr = LanguageHelper.Translate("${Simulator.GUI.CategoryNULL}");
            string categoryVal = categoryTB.Text.Trim();
            string nameVal = nameTB.Text.Trim();
            string descVal = descRTB.Text.Trim();
            //检查
            if (string.IsNullOrEmpty(nameVal)) {
                MessageBox.Show(GUIStack.Peek(), tipNameNullStr, tipFailureStr, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } else if (string.IsNullOrEmpty(categoryVal)) {
                MessageBox.Show(GUIStack.Peek(), tipCategoryNullStr, tipFailureStr, MessageBoxButtons.OK, MessageBoxIcon.Error);
            } else {
                //输出
                result = Tag as JToken;
                if (result == null) {
                    result = new JObject();
                }
                result["Name"] = nameVal;
                result["Category"] = categoryVal;
                result["Description"] = descVal;
            }
            log.Debug("检查完成");
            return result;
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TSPageControl_Load(object sender, EventArgs e) {
            //渲染
            RenderUI();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void CloseUI() {
        }

        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TSPageControl));
            nameLB = new Label();
            nameTB = new TextBox();
            categoryLB = new Label();
            categoryTB = new TextBox();
            descLB = new Label();
            descRTB = new RichTextBox();
            this.SuspendLayout();
            //
            // nameLB
            //
            resources.ApplyResources(nameLB, "nameLB");
            nameLB.Name = "nameLB";
            //
            // nameTB
            //
            resources.ApplyResources(nameTB, "nameTB");
            nameTB.Name = "nameTB";
            //
            // categoryLB
            //
            resources.ApplyResources(categoryLB, "categoryLB");
            categoryLB.Name = "categoryLB";
            //
            // categoryTB
            //
            resources.ApplyResources(categoryTB, "categoryTB");
            categoryTB.Name = "categoryTB";
            categoryTB.ReadOnly = true;
            //
            // descLB
            //
            resources.ApplyResources(descLB, "descLB");
            descLB.Name = "descLB";
            //
            // descRTB
            //
            resources.ApplyResources(descRTB, "descRTB");
            descRTB.Name = "descRTB";
            //
            // TSPageControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(descRTB);
            this.Controls.Add(descLB);
            this.Controls.Add(categoryTB);
            this.Controls.Add(categoryLB);
            this.Controls.Add(nameTB);
            this.Controls.Add(nameLB);
            this.Name = "TSPageControl";
            this.Load += new EventHandler(TSPageControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
