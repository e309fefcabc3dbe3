/*
 * Shows one channel controller's details in read-only text boxes. RenderUI takes the Id from the
 * JToken in Tag and asks the business module for the full controller record. On success it
 * replaces Tag with that record and copies the name, type name, protocol, input and output
 * addresses and order number into the boxes. CloseUI drops the server client, so RenderUI must run
 * before it.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;

namespace PelmeDor.P500.GUI
{
    [AppUI(Name = "LOCBrowsePageControl", Type = typeof(LOCBrowsePageControl))]
    public class LOCBrowsePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected by the app framework through AppResource; CloseUI sets it to null.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private Label nameLB;
        private Label orderNumberLB;
        private Label addrInLB;
        private Label moduleTypeNameLB;
        private Label moduleTypeLB;
        private Label addrOutLB;
        private TextBox nameTB;
        private TextBox orderNumberTB;
        private TextBox addrInTB;
        private TextBox protocolTB;
        private TextBox moduleTypeTB;
        private TextBox addOutTB;
        private Panel contentPanel;
        private TableLayoutPanel contentTLP;

        public void RenderUI()
        {
            JToken locJToken = Tag as JToken;
            if (locJToken != null)
            {
                string locId = locJToken.Value<string>("Id");
                // Cleared so that the null check after the request passes only when the Success
                // callback stored a new record. On an error or a reply that is not a JToken, the
                // boxes and Tag keep their old values.
                locJToken = null;
                // 调用业务模块获取通道控制器
                {
                    log.Debug("调用业务模块获取通道控制器");
                    this.ServerClient.CreateRequest("/Business/LOC/GetLOC", locId)
                        .Success((locObject) =>
                        {
                            log.Debug("业务模块成功获取通道控制器");
                            locJToken = locObject as JToken;
                        }).Error((Exception ex) =>
                        {
                            log.Error(ex, "业务模块未能成功获取通道控制器");
                        }).Request();
                    // This is read straight after Request() returns, so the record is used only if
                    // the callback has already run by then.
                    if (locJToken != null)
                    {
                        // Tag now holds the full record, so a later RenderUI takes its Id from
                        // this record.
                        Tag = locJToken;
                        string name = locJToken.Value<string>("Name");
                        string moduleTypeName = locJToken.Value<string>("LOCTypeName");
                        string protocol = locJToken.Value<string>("Protocol");
                        string addrIn = locJToken.Value<string>("AddrIn");
                        string addrOut = locJToken.Value<string>("AddrOut");
                        // Read as a string, so an integer order number in the JSON arrives as its
                        // text: 3 becomes "3".
                        string orderNumber = locJToken.Value<string>("OrderNumber");
                        this.nameTB.Text = name;
                        this.protocolTB.Text = protocol;
                        this.orderNumberTB.Text = orderNumber;
                        this.moduleTypeTB.Text = moduleTypeName;
                        this.addrInTB.Text = addrIn;
                        this.addOutTB.Text = addrOut;
                    }
                }
            }
        }

        public void CloseUI()
        {
            ServerClient = null;
        }

        private System.ComponentModel.IContainer components = null;

        public LOCBrowsePageControl()
        {
            InitializeComponent();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LOCBrowsePageControl));
            this.nameLB = new System.Windows.Forms.Label();
            this.orderNumberLB = new System.Windows.Forms.Label();
            this.addrInLB = new System.Windows.Forms.Label();
            this.moduleTypeNameLB = new System.Windows.Forms.Label();
            this.moduleTypeLB = new System.Windows.Forms.Label();
            this.addrOutLB = new System.Windows.Forms.Label();
            this.nameTB = new System.Windows.Forms.TextBox();
            this.orderNumberTB = new System.Windows.Forms.TextBox();
            this.addrInTB = new System.Windows.Forms.TextBox();
            this.protocolTB = new System.Windows.Forms.TextBox();
            this.moduleTypeTB = new System.Windows.Forms.TextBox();
            this.addOutTB = new System.Windows.Forms.TextBox();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.contentTLP = new System.Windows.Forms.TableLayoutPanel();
            this.contentPanel.SuspendLayout();
            this.contentTLP.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.nameLB, "nameLB");
            this.nameLB.Name = "nameLB";
            resources.ApplyResources(this.orderNumberLB, "orderNumberLB");
            this.orderNumberLB.Name = "orderNumberLB";
            resources.ApplyResources(this.addrInLB, "addrInLB");
            this.addrInLB.Name = "addrInLB";
            resources.ApplyResources(this.moduleTypeNameLB, "moduleTypeNameLB");
            this.moduleTypeNameLB.Name = "moduleTypeNameLB";
            resources.ApplyResources(this.moduleTypeLB, "moduleTypeLB");
            this.moduleTypeLB.Name = "moduleTypeLB";
            resources.ApplyResources(this.addrOutLB, "addrOutLB");
            this.addrOutLB.Name = "addrOutLB";
            resources.ApplyResources(this.nameTB, "nameTB");
            this.nameTB.Name = "nameTB";
            this.nameTB.ReadOnly = true;
            resources.ApplyResources(this.orderNumberTB, "orderNumberTB");
            this.orderNumberTB.Name = "orderNumberTB";
            this.orderNumberTB.ReadOnly = true;
            resources.ApplyResources(this.addrInTB, "addrInTB");
            this.addrInTB.Name = "addrInTB";
            this.addrInTB.ReadOnly = true;
            resources.ApplyResources(this.protocolTB, "protocolTB");
            this.protocolTB.Name = "protocolTB";
            this.protocolTB.ReadOnly = true;
            resources.ApplyResources(this.moduleTypeTB, "moduleTypeTB");
            this.moduleTypeTB.Name = "moduleTypeTB";
            this.moduleTypeTB.ReadOnly = true;
            resources.ApplyResources(this.addOutTB, "addOutTB");
            this.addOutTB.Name = "addOutTB";
            this.addOutTB.ReadOnly = true;
            this.contentPanel.Controls.Add(this.nameTB);
            this.contentPanel.Controls.Add(this.addOutTB);
            this.contentPanel.Controls.Add(this.nameLB);
            this.contentPanel.Controls.Add(this.moduleTypeTB);
            this.contentPanel.Controls.Add(this.orderNumberLB);
            this.contentPanel.Controls.Add(this.protocolTB);
            this.contentPanel.Controls.Add(this.addrInLB);
            this.contentPanel.Controls.Add(this.addrInTB);
            this.contentPanel.Controls.Add(this.moduleTypeNameLB);
            this.contentPanel.Controls.Add(this.orderNumberTB);
            this.contentPanel.Controls.Add(this.moduleTypeLB);
            this.contentPanel.Controls.Add(this.addrOutLB);
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            resources.ApplyResources(this.contentTLP, "contentTLP");
            this.contentTLP.Controls.Add(this.contentPanel, 0, 0);
            this.contentTLP.Name = "contentTLP";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.contentTLP);
            this.Name = "LOCBrowsePageControl";
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.contentTLP.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
