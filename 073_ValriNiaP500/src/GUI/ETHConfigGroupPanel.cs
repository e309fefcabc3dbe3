/*
 * Holds two fixed network-port editors and maps the first two entries of the ETHList array in Tag
 * onto them in order; any further entries get no editor. RenderUI, CloseUI and Check pass straight
 * through to both editors.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
    public class ETHConfigGroupPanel : UserControl, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        private ETHConfigPanel ethConfigPanel1;
        private ETHConfigPanel ethConfigPanel2;

        [AppInjection]
        public ETHConfigPanel ETHConfigPanel1
        {
            get { return ethConfigPanel1; }
        }

        [AppInjection]
        public ETHConfigPanel ETHConfigPanel2
        {
            get { return ethConfigPanel2; }
        }

        public void RenderUI()
        {
            JArray ethArray = this.Tag as JArray;

            // For example, three entries fill editors 1 and 2 and leave the third unused; one
            // entry fills editor 1 only, and editor 2 keeps whatever Tag it already had, possibly
            // null.
            if (ethArray != null && ethArray.Count > 0 )
            {
                JToken token1 = ethArray[0];
                ethConfigPanel1.Tag = token1;
                if (ethArray.Count > 1)
                {
                    JToken token2 = ethArray[1];
                    ethConfigPanel2.Tag = token2;
                }
            }

            // Both editors render even when Tag is null or an empty array.
            ethConfigPanel1.RenderUI();
            ethConfigPanel2.RenderUI();
        }

        public void CloseUI()
        {
            ethConfigPanel1.CloseUI();
            ethConfigPanel2.CloseUI();
        }

        private System.ComponentModel.IContainer components = null;

        public ETHConfigGroupPanel()
        {
            InitializeComponent();
        }

        // 检查用户的输入是否合法
        public void Check()
        {
            log.Debug("检查用户的输入是否合法...");

            // Both editors are checked every time, one after the other.
            ethConfigPanel1.Check();
            ethConfigPanel2.Check();

            log.Debug("检查完成");
        }
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ETHConfigGroupPanel));
            this.ethConfigPanel1 = new ValriNia.P500.GUI.ETHConfigPanel();
            this.ethConfigPanel2 = new ValriNia.P500.GUI.ETHConfigPanel();
            this.SuspendLayout();
            // 
            // ethConfigPanel1
            // 
            this.ethConfigPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.ethConfigPanel1, "ethConfigPanel1");
            this.ethConfigPanel1.Name = "ethConfigPanel1";
            // 
            // ethConfigPanel2
            // 
            this.ethConfigPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.ethConfigPanel2, "ethConfigPanel2");
            this.ethConfigPanel2.Name = "ethConfigPanel2";
            // 
            // ETHConfigGroupPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ethConfigPanel2);
            this.Controls.Add(this.ethConfigPanel1);
            this.Name = "ETHConfigGroupPanel";
            this.ResumeLayout(false);

        }
        #endregion


    }
}
